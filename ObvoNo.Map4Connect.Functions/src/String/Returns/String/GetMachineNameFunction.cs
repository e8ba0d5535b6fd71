/*
 * Registers a parameterless rule function named GetMachineName whose Execute returns
 * Environment.MachineName, the NetBIOS name of the computer running the process, and ignores any
 * arguments.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class GetMachineNameFunction : FunctionMember
    {
        public override string Name
        {
            get { return "GetMachineName"; }
        }

        public override string Category
        {
            get { return "String Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        /// <summary>
        /// Only the description and the string return type are declared; there are no parameters.
        /// </summary>
        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Represents the machine name that running the Application",
                ReturnDescription = "Returns the machine name string",
                ReturnType = TypeEnum.String
            };

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // pars is not read, so it may be empty or null.
            return System.Environment.MachineName;
        }

        public override void Dispose()
        {
        }
    }
}
