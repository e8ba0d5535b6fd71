/*
 * Returns the year as an int, either from the local clock or from text parsed against an exact
 * format. MakeSignature registers a parameterless form and a Date plus DateFormat form. Execute
 * picks the branch by pars.Length alone: zero reads DateTime.Now, two parses the pair with the
 * invariant culture, and any other count yields -1. Month or day names inside the value therefore
 * have to be English.
 */
using System;
using System.Globalization;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using DateTimeConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetYearFunction : FunctionMember {

        public override string Name {
            get { return "GetYear"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the actual year of the current datetime",
                ReturnDescription = "Returns the current year, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };
            base.AddNewSignature(sign);

            var sign1 = new SignatureFunction() {
                Description = "Gets the year of the specific datetime and format",
                ReturnDescription = "Returns the current year, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };

            sign1.AddParameter(new RuleParameterFunctionVO {
                Name = "Date",
                Description = "Source datetime to extract year",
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

            // Declared as object, so the int from each branch is boxed at assignment. The
            // compiler's definite-assignment check guarantees that every branch sets it.
            object result;
            if (pars.Length == 0) {
                result = System.DateTime.Now.Year;
            } else if (pars.Length == 2
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[0]))
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[1]))) {
                // Reached only when both arguments give non-empty text. Null arguments become
                // empty through Convert.ToString and fall to the -1 branch.
                var value = DateTimeConvert.ToString(pars[0]);
                var format = DateTimeConvert.ToString(pars[1]);

                System.DateTime extractedDatetime;
                // The value must match the format exactly. Value "7" with format "yyyy" fails and
                // gives -1, since four digits are expected.
                result = (System.DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out extractedDatetime)) ? extractedDatetime.Year : -1;
            } else
                result = -1;
            // -1 is the only failure marker, shared by a wrong argument count, empty text and a
            // mismatched format.
            return result;
        }


        public override void Dispose() {
        }
    }
}
