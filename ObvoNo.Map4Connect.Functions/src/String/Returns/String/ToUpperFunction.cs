using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of ToUpper that exists parameters informations
    /// Create the ToUpper Function for changing a string for uppercase string
    /// The function have the name ToUpper and have category of "String Manipulations"
    /// </summary>
    public class ToUpperFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "ToUpper";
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
                Description = "Changes strings to be all uppercase",
                ReturnDescription = "Returns a copied version that is all uppercase",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value to change to uppercase",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the ToUpper in values
        public override object Execute(object[] pars)
        {
            // A missing or null argument returns null rather than an empty string.
            if (pars.Length == 0 || pars[0] == null)
                return null;

            // ToUpper uses the current culture, so the result can depend on the machine's culture
            // settings.
            return Convert.ToString(pars[0]).ToUpper();
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
