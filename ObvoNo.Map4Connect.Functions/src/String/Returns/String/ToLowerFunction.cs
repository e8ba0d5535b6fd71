using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;


namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of ToLower that exists parameters informations
    /// Create the ToLower Function for changing a string for lowercase string
    /// The function have the name ToLower and have category of "String Manipulations"
    /// </summary>
    public class ToLowerFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "ToLower";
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

        //Make the signature  of the ToLower
        public override void MakeSignature()
        {
            SignatureFunction f = new SignatureFunction
            {
                Description = "Changes strings to be all lowercase",
                ReturnDescription = "Returns a copied version that is all lowercase",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value to change to lowercase",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the ToLower in values
        public override object Execute(object[] pars)
        {
            // A missing or null argument returns null rather than an empty string.
            if (pars.Length == 0 || pars[0] == null)
                return null;

            // ToLower uses the current culture, so the result can depend on the machine's culture
            // settings.
            return Convert.ToString(pars[0]).ToLower();
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
