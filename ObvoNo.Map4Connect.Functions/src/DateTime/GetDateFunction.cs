/*
 * Rule function named GetDate that takes no arguments and returns the current local date as a
 * DateTime with its time part set to midnight; one parameterless signature with a Date result is
 * registered.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class GetDateFunction : FunctionMember {

        public override string Name {
            get { return "GetDate"; }
        }

        public override string Category {
            get { return "Date Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Get the current date",
                ReturnDescription = "Returns the current date",
                ReturnType = TypeEnum.Date
            };
            base.AddNewSignature(sign);
        }

        public override object Execute(object[] pars) {            
            // Date strips hours, minutes, seconds and fractions, so two calls on the same local
            // day return equal values.
            return System.DateTime.Now.Date;
        }

        public override void Dispose() {
        }
    }
}
