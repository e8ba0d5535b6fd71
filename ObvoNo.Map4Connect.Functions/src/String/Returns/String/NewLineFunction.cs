/*
 * Registers a parameterless rule function named NewLine whose Execute returns Environment.NewLine,
 * the line break of the platform the process runs on, such as \r\n on Windows and \n on Unix.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class NewLineFunction : FunctionMember
    {
        public override string Name
        {
            get { return "NewLine"; }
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
        /// No parameters are declared.
        /// </summary>
        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Represents the new line string",
                ReturnDescription = "Returns the new line string",
                ReturnType = TypeEnum.String
            };

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // The arguments are not read; the value comes from the runtime, not from any rule
            // input.
            return System.Environment.NewLine;
        }

        public override void Dispose()
        {
        }
    }
}
