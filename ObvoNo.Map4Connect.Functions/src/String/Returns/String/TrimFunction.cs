using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of Trim that exists parameters informations
    /// Create the Trim Function for remove whitespaces from the beginning and ending of a string
    /// The function have the name Trim and have category of "String Manipulations"
    /// </summary>
    public class TrimFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "Trim";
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
                Description = "Eliminates leading and trailing whitespace, remove whitespace from the beginning or ending of a string",
                ReturnDescription = "Returns the strings without spaces",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value to remove all whitespaces",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the Trim in values
        public override object Execute(object[] pars)
        {
            // A missing or null argument returns null rather than an empty string.
            if (pars.Length == 0 || pars[0] == null)
                return null;

            // Trim removes all leading and trailing Unicode white space, including tabs and line
            // breaks; inner spaces are kept.
            return Convert.ToString(pars[0]).Trim();
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
