using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.Functions.Controller;
using ObvoNo.Map4Connect.Interface.ValueObject;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Integer
{
    /// <summary>
    /// Function of CalculateVerifierDigit that exists parameters informations
    /// Create the CalculateVerifierDigit Function for calculate verifier digit of accessKey
    /// The function have the name CalculateVerifierDigit and have category of "String Manipulations"
    /// </summary>
    public class CalculateVerifierDigitFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "CalculateVerifierDigit";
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

        /// <summary>
        /// Declares one string parameter holding the 43-digit access key that the digit is computed
        /// for.
        /// </summary>
        public override void MakeSignature()
        {
            SignatureFunction f = new SignatureFunction
            {
                Description = "Calculate verifier digit by accessKey",
                ReturnDescription = "Returns the verifier digit of accessKey",
                ReturnType = TypeEnum.INTEGER
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "AccessKey",
                Description = "AccessKey with 43 digits, with only the digit Checker",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the CalculateVerifierDigit in values
        public override object Execute(object[] pars)
        {
            // The calculation lives in FunctionHelper. A null first argument makes ToString throw
            // here, and an empty argument array throws IndexOutOfRangeException.
            return FunctionHelper.CalculateVerifierDigit(pars[0].ToString()); 
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
