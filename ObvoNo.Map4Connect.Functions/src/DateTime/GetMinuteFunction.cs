/*
 * Returns the minute of the hour (0 to 59) as an int, either from the local clock or from text
 * parsed against an exact format. Two signatures are registered, one without parameters and one
 * taking Date and DateFormat. Execute selects between them only by pars.Length: zero reads
 * DateTime.Now, two parse the pair with the invariant culture, and any other count returns -1.
 */
using System;
using System.Globalization;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using DateTimeConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetMinuteFunction : FunctionMember {

        public override string Name {
            get { return "GetMinute"; }
        }

        public override string Category {
            get { return "Time Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the actual minute of the current datetime",
                ReturnDescription = "Returns the current system minute, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };
            base.AddNewSignature(sign);

            var sign1 = new SignatureFunction() {
                Description = "Gets the minute of the specific datetime and format",
                ReturnDescription = "Returns the minute of the specific datetime, case not possible, returns -1",
                ReturnType = TypeEnum.Int
            };

            sign1.AddParameter(new RuleParameterFunctionVO {
                Name = "Date",
                Description = "Source datetime to extract minute",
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

            // Each branch below replaces this 0, so it never reaches the caller.
            var result = 0;
            if (pars.Length == 0) {
                result = System.DateTime.Now.Minute;
            } else if (pars.Length == 2
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[0]))
                       && !string.IsNullOrEmpty(DateTimeConvert.ToString(pars[1]))) {
                // Only reached when both arguments give non-empty text. A null argument turns into
                // empty text through Convert.ToString and lands in the -1 branch.
                var value = DateTimeConvert.ToString(pars[0]);
                var format = DateTimeConvert.ToString(pars[1]);

                System.DateTime extractedDatetime;
                // Worked case: value "14:30:45" with format "HH:mm:ss" parses and yields 30. Value
                // "14:30" with the same format does not match exactly and yields -1.
                result = (System.DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out extractedDatetime)) ? extractedDatetime.Minute : -1;
            } else
                result = -1;
            // Returned boxed. -1 stands for every failure, whether a wrong argument count, empty
            // text or a mismatched format.
            return result;
        }


        public override void Dispose() {
        }
    }
}
