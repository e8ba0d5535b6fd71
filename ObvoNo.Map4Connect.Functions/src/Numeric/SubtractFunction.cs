/*
 * Provides the Subtract rule function, which subtracts the second argument from the first after
 * parsing both as doubles from their text form. MakeSignature registers one two-parameter form.
 * Execute returns the difference, or zero on unusable input.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    /// <summary>
    /// Classe que efetua a subtração de dois números
    /// </summary>
    public class SubtractFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Subtract two numbers",
                    ReturnDescription = "Returns the result of the subtraction",
                    ReturnType = TypeEnum.Double
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number1",
                    Description = "First Number to Subtract",
                    Type = TypeEnum.Object
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Number2",
                    Description = "Second Number to Subtract",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Order matters, because the result is Number1 minus Number2: ("10", "3") gives 7 and
        /// ("3", "10") gives -7. Zero comes back when the count is not two, either argument is
        /// null, or either text does not parse. The caller cannot tell that from a true difference
        /// of zero such as ("5", "5").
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
                        // An integer argument such as 4 becomes "4" and parses cleanly. Text such
                        // as "4 kg" throws inside double.Parse, the catch absorbs it, and the
                        // result stays 0.
                        result = double.Parse(number1.ToString()) - double.Parse(number2.ToString());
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
            get { return "Subtract"; }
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
