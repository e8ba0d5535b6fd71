/*
 * Provides the Division rule function, which divides the first argument by the second after
 * parsing each one from its text form as a double. MakeSignature registers one (number, divisor)
 * form. Execute does the work and keeps any parse failure from escaping.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    /// <summary>
    /// Classe que efetua a divisão de dois números
    /// </summary>
    public class DivisionFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Performs division between two numbers",
                    ReturnDescription = "Returns the quotient of two numbers (number/divisor)",
                    ReturnType = TypeEnum.Double
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number",
                    Description = "Number for Division",
                    Type = TypeEnum.Object
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Divisor",
                    Description = "Divisor or division",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns the quotient as a double. It returns 0 when the count is not two, either
        /// argument is null, or parsing fails, and null when the divisor is zero. Example: ("7",
        /// "2") gives 3.5, ("7", "0") gives null, and ("7", "x") gives 0.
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
                        // The divisor is parsed before the dividend, so a zero divisor ends the
                        // call with null before the dividend's text is examined. Both parses
                        // follow the current culture, so whether "3,5" means three and a half
                        // depends on the thread's settings.
                        var divisor = double.Parse(number2.ToString());
                        if (divisor == 0) //Não efetua divisão por zero
                            return null;

                        result = double.Parse(number1.ToString()) / divisor;
                    }
                    catch (Exception)
                    {
                        //Não faz nada caso de erro.
                    }
            }

            // A parse failure and a true quotient of zero, such as ("0", "4"), both return 0, so
            // the caller cannot tell them apart.
            return result;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "Division"; }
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
