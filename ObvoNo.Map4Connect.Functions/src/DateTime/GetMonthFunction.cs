/*
 * Returns the month (1 to 12) as an int, either from the local clock or from text parsed against
 * an exact format. MakeSignature registers a parameterless form and a Date plus DateFormat form.
 * Execute picks the branch by pars.Length alone: zero reads DateTime.Now, two parses the pair with
 * the invariant culture, and any other count yields -1. Because the culture is invariant, month
 * names in the value must be English.
 */
using System;
using System.Globalization;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using DateTimeConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetMonthFunction : FunctionMember {

        public override string Name {
            get { return "GetMonth"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the actual month of the current datetime",
                ReturnDescription = "Returns the current month, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };
            base.AddNewSignature(sign);

            var sign1 = new SignatureFunction() {
                Description = "Gets the month of the specific datetime and format",
                ReturnDescription = "Returns the current month, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };

            sign1.AddParameter(new RuleParameterFunctionVO {
                Name = "Date",
                Description = "Source datetime to extract month",
                Type = TypeEnum.String
            });

            sign1.AddParameter(new RuleParameterFunctionVO {
                Name = "DateFormat",
                Description = "Format of source datetime",
                Type = TypeEnum.String
            });

            base.AddNewSignature(sign1);
        }

        public override object Execute(object[] pars) {            
            // The 0 placeholder is overwritten in each of the three branches.
            var result = 0;
            if (pars.Length == 0) {
                result = System.DateTime.Now.Month;
            } else if (pars.Length == 2
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[0]))
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[1]))) {
                // Reached only when both arguments give non-empty text. Null arguments become
                // empty through Convert.ToString and fall to the -1 branch.
                var value = DateTimeConvert.ToString(pars[0]);
                var format = DateTimeConvert.ToString(pars[1]);

                System.DateTime extractedDatetime;
                // The whole value must match the format exactly. Value "7" with format "HH:mm"
                // fails and gives -1, while a successful parse gives a month from 1 to 12.
                result = (System.DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out extractedDatetime)) ? extractedDatetime.Month : -1;
            } else
                result = -1;

            // The int is returned boxed. -1 is the single failure marker, covering one or three
            // arguments, empty strings and unparsable text.
            return result;
        }

        public override void Dispose() {
        }
    }
}
