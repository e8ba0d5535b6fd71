/*
 * Provides the Mult rule function, which multiplies two arguments after parsing each one from its
 * text form as a double. MakeSignature registers one two-parameter form. Execute returns the
 * product and falls back to zero on any unusable input.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    /// <summary>
    /// Classe que efetua a multiplicação de dois números
    /// </summary>
    public class MultFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Multiplies two numbers",
                    ReturnDescription = "Returns the number resulting from multiplying",
                    ReturnType = TypeEnum.Double
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number1",
                    Description = "First number to multiply",
                    Type = TypeEnum.Object
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number2",
                    Description = "Second number to multiply",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns 0 when the count is not two, when either argument is null, or when either text
        /// fails double.Parse. A genuine product of zero looks the same as those cases. Example:
        /// ("2.5", 4) gives 10 under a culture that uses the dot as decimal separator.
        /// </summary>
        public override object Execute(object[] pars)
        {
            double result = 0;
            if (pars.Length == 2)
            {
                var number1 = pars[0];
                var number2 = pars[1];
                if (number1 != null && number2 != null)
                    try
                    {
                        // Both operands pass through ToString and the current culture, so even a
                        // double argument is read back from its text rather than used directly. A
                        // product too large for a double gives infinity rather than an exception,
                        // so 1e200 times 1e200 returns positive infinity.
                        result = double.Parse(number1.ToString()) * double.Parse(number2.ToString());
                    }
                    catch (Exception)
                    {
                        //Não faz nada caso de erro.
                    }
            }

            return result;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "Mult"; }
        }

        public override string Category
        {
            get { return "Numeric Manipulations"; }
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
