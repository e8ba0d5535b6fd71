/*
 * Formats the current local date and time, including the time of day, with a caller-supplied .NET
 * format string and returns the text; one signature with a single String parameter is registered.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetDateTimeFormatFunction : FunctionMember {

        public override string Name {
            get { return "GetDateTimeFormat"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Gets the current date with time by format",
                ReturnDescription = "Returns the current date with time by format",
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
            // pars needs at least one element, since pars[0] is read without a length check. A
            // null format becomes empty text and then falls back to the "G" pattern. A format of
            // "HH:mm" gives the present hour and minute, for example "14:05".
            string currFormat = Convert.ToString(pars[0]);
            return System.DateTime.Now.ToString(currFormat);
        }

        public override void Dispose() {
        }
    }
}
