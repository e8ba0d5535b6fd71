/*
 * Provides the ConvertToInt64 rule function, which parses a value as a 64-bit integer and can fall
 * back to a default. MakeSignature registers a (value) form and a (value, default) form. Both are
 * handled by one Execute that checks the argument count. The value and the default are both turned
 * into text with Convert.ToString before any parsing.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    /// <summary>
    /// Classe que efetua a conversão de um valor de string para o tipo Int64 (long)
    /// </summary>
    public class ConvertToInt64Function : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Convert the string value in Long (Int64)",
                    ReturnDescription = "Returns the Long (Int64) Value",
                    ReturnType = TypeEnum.Int64
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Value",
                    Description = "Value to Convert",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion

            #region Assinatura 2

            var signatureFunction2 = new SignatureFunction
            {
                Description = "Convert the string value in Long (Int64)",
                ReturnDescription = "Returns the Long (Int64) Value",
                ReturnType = TypeEnum.Int64
            };
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Object
            });
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "DefaultValue",
                Description = "Value to Return case value not will converted",
                Type = TypeEnum.Object
            });

            AddNewSignature(signatureFunction2);

            #endregion
        }

        /// <summary>
        /// Tries the value first, then the default, and returns the first one that parses as a
        /// long. If neither parses, it returns the default text itself, so the result may be a
        /// string rather than a number. Examples: ("123", 0) gives 123; ("abc", "7") gives 7;
        /// ("abc", "none") gives "none"; ("abc") alone gives an empty string.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // pars[0] is read without a count check, so at least one argument is required. A null
            // value becomes empty text and fails to parse.
            var strVal = Convert.ToString(pars[0]);
            
            var valorRetorno = string.Empty;
            
            // The default is read only when exactly two arguments arrive. Any other count leaves
            // the fallback empty.
            if (pars.Length == 2)
                valorRetorno = Convert.ToString(pars[1]);

            long convertedValue;
            // long.TryParse accepts surrounding whitespace and a leading sign under the current
            // culture. Decimals such as "1.5", thousands separators and values beyond the Int64
            // range fail and fall through to the default.
            if (long.TryParse(strVal, out convertedValue))
                return convertedValue;

            if (long.TryParse(valorRetorno, out convertedValue))
                return convertedValue;

            return valorRetorno;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ConvertToInt64"; }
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
