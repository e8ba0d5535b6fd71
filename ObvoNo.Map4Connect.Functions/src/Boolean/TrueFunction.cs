/*
 * Rule function named True that takes no arguments and yields the boolean true on every call;
 * MakeSignature registers a single parameterless signature declaring a Bool result.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Boolean {
    public class TrueFunction : FunctionMember {

        public override string Name {
            get { return "True"; }
        }

        public override string Category {
            get { return "Boolean Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Represents the boolean value True",
                ReturnDescription = "Returns true",
                ReturnType = TypeEnum.Bool
            };
            base.AddNewSignature(sign);
        }

        /// <summary>
        /// pars is not read, so extra arguments do not change the result.
        /// </summary>
        public override object Execute(object[] pars) {            
            return true;
        }

        /// <summary>
        /// No state is held, so there is nothing to release.
        /// </summary>
        public override void Dispose() {
        }
    }
}
