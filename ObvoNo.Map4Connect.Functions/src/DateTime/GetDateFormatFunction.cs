/*
 * Formats today's local date with a caller-supplied .NET format string and returns the resulting
 * text. The time of day is cut to midnight before formatting, so time specifiers in the format
 * print zeros.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetDateFormatFunction : FunctionMember {

        public override string Name {
            get { return "GetDateFormat"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the current date by format",
                ReturnDescription = "Returns the current date by format",
                ReturnType = TypeEnum.Date
            };
            sign.AddParameter(new RuleParameterFunctionVO {
                Name = "FormatDate",
                Description = "Format datetime that will be returned",
                Type = TypeEnum.String
            });

            base.AddNewSignature(sign);
        }

        public override object Execute(object[] pars) {
            var retorno = (string)null;

            // With no arguments, or with a null format, the function returns null instead of
            // formatting.
            if (pars.Length == 0 || pars[0] == null)
                return retorno;

            string currFormat = Convert.ToString(pars[0]);
            var date = System.DateTime.Now;
            // Date truncates to 00:00:00, so a format of "dd HH:mm" prints the day followed by
            // "00:00".
            date = date.Date;

            // An empty format string falls back to the current culture's general "G" pattern.
            return date.ToString(currFormat);
        }

        public override void Dispose() {
        }
    }
}
