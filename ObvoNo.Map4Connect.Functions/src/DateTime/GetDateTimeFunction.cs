/*
 * Rule function named GetDateTime that takes no arguments and returns the current local date and
 * time as a DateTime; a single parameterless signature with a Date result is registered.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetDateTimeFunction : FunctionMember {

        public override string Name {
            get { return "GetDateTime"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Get the current date with time",
                ReturnDescription = "Returns the current date with time",
                ReturnType = TypeEnum.Date
            };
            base.AddNewSignature(sign);
        }

        public override object Execute(object[] pars) {                        
            // Unlike GetDate, the time of day and fractions of a second are kept. The value comes
            // from the local clock, not UTC.
            return System.DateTime.Now;
        }

        public override void Dispose() {
        }
    }
}
