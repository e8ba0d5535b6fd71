/*
 * Returns the day of the month as an int, either from the local clock or from text parsed against
 * an exact format. MakeSignature registers a parameterless form and a Date plus DateFormat form,
 * and Execute picks the branch from pars.Length alone: zero reads DateTime.Now, two parses the
 * pair, and any other count yields -1. Parsing uses the invariant culture, so any month or day
 * names in the value must be English whatever the machine settings.
 */
using System;
using System.Globalization;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using DateTimeConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetDayFunction : FunctionMember {

        public override string Name {
            get { return "GetDay"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the actual day of the current datetime",
                ReturnDescription = "Returns the current day - value between 1 and 31, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };
            base.AddNewSignature(sign);

            var sign1 = new SignatureFunction() {
                Description = "Gets the day of the specific datetime and format",
                ReturnDescription = "Returns the current day - value between 1 and 31, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };

            sign1.AddParameter(new RuleParameterFunctionVO {
                Name = "Date",
                Description = "Source datetime to extract day",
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
            // The 0 start value is replaced in every branch below.
            var result = 0;
            if (pars.Length == 0) {
                result = System.DateTime.Now.Day;
            } else if (pars.Length == 2
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[0]))
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[1]))) {
                // Reached only when both arguments give non-empty text. A null argument becomes
                // empty through Convert.ToString and sends the call to the -1 branch instead.
                var value = DateTimeConvert.ToString(pars[0]);
                var format = DateTimeConvert.ToString(pars[1]);

                System.DateTime extractedDatetime;
                // TryParseExact requires the whole value to match the format. Value "15" with
                // format "HH:mm" fails and gives -1, while a successful parse gives a day from 1
                // to 31.
                result = (System.DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out extractedDatetime)) ? extractedDatetime.Day : -1;
            } else
                result = -1;

            // The int is returned boxed. -1 is the only failure marker, covering one or three
            // arguments, empty strings and unparsable text alike.
            return result;
        }

        public override void Dispose() {
        }
    }
}
