using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of TrimStart that exists parameters informations
    /// Create the TrimStart Function for remove whitespaces from the begging of a string
    /// The function have the name TrimStart and have category of "String Manipulations"
    /// </summary>
    public class TrimStartFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "TrimStart";
            }
        }

        public override string Category
        {
            get
            {
                return "String Manipulations";
            }
        }

        public override string OwnerName
        {
            get
            {
                return "ObvoNo - Map4Connect";
            }
        }
        #endregion

        public override void MakeSignature()
        {
            SignatureFunction f = new SignatureFunction
            {
                Description = "Remove whitespaces from the beginning of a string",
                ReturnDescription = "Returns the strings without spaces in the beginning",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value to remove whitespaces from the begging",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the TrimStart in values
        public override object Execute(object[] pars)
        {
            // A missing or null argument returns null rather than an empty string.
            if (pars.Length == 0 || pars[0] == null)
                return null;

            // With no arguments, TrimStart removes all leading Unicode white space, including tabs
            // and line breaks.
            return Convert.ToString(pars[0]).TrimStart();
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
