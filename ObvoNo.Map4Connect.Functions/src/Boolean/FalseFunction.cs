/*
 * Rule function named False that takes no arguments and yields the boolean false on every call;
 * MakeSignature registers a single parameterless signature declaring a Bool result.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Boolean {
    public class FalseFunction : FunctionMember {

        public override string Name {
            get { return "False"; }
        }

        public override string Category {
            get { return "Boolean Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Represents the boolean value False",
                ReturnDescription = "Returns false",
                ReturnType = TypeEnum.Bool
            };
            base.AddNewSignature(sign);
        }

        /// <summary>
        /// pars is not read, so extra arguments do not change the result.
        /// </summary>
        public override object Execute(object[] pars) {            
            return false;
        }

        /// <summary>
        /// No state is held, so there is nothing to release.
        /// </summary>
        public override void Dispose() {
        }
    }
}
