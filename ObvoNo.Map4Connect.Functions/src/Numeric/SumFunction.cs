/*
 * Provides the Sum rule function, which adds two arguments after parsing each one from its text
 * form as a double. MakeSignature registers one two-parameter form. Execute returns the sum, or
 * zero on unusable input.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    /// <summary>
    /// Classe que efetua a soma de dois números
    /// </summary>
    public class SumFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Sum two numbers",
                    ReturnDescription = "Returns the sum",
                    ReturnType = TypeEnum.Double
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number1",
                    Description = "First number to sum",
                    Type = TypeEnum.Object
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number2",
                    Description = "Second number to sum",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Example: ("1.5", 2) gives 3.5 under a dot-decimal culture. Zero is returned when the
        /// count is not two, either argument is null, or either value fails double.Parse, so
        /// ("abc", 2) gives 0 rather than 2 or an error.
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
                        // Both operands are parsed before adding, so one bad operand discards the
                        // other as well. Values travel through text and double, so integers above
                        // 2^53 may not add exactly.
                        result = double.Parse(number1.ToString()) + double.Parse(number2.ToString());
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
            get { return "Sum"; }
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
