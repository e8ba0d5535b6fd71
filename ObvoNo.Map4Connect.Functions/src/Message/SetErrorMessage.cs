/*
 * Provides the SetErrorMessage rule function, which wraps a text argument in a new
 * ErrorMessageRuleExceptionVO and returns that object as the function's value. MakeSignature
 * registers one form with a single text parameter.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Message
{
    public class SetErrorMessage : FunctionMember
    {
        #region Base Members

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
            {
                Description = "Triggers an error message in the result of the mapping.",
                ReturnDescription = "Returns an error message in the result of the mapping.",
                ReturnType = TypeEnum.DocumentMessageError
            };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Text",
                Description = "Error Message to set",
                Type = TypeEnum.String
            });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// The argument count is not checked, unlike in the list functions, so at least one
        /// argument must be present.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // Convert.ToString turns a null argument into empty text, so null and empty input both
            // return null and produce no error object. Any other value becomes its text, so the
            // number 12 yields the message "12".
            var msg = Convert.ToString(pars[0]);
            if (!string.IsNullOrEmpty(msg))
                return new ErrorMessageRuleExceptionVO { Message = msg };

            return null;
        }

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "SetErrorMessage"; }
        }

        public override string Category
        {
            get { return "Message Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void Dispose()
        {

        }

        #endregion

        #endregion
    }
}
