/*
 * Parses the first argument as an invariant-culture number and returns it as a decimal, with zero
 * as a special case. The return type differs by case: zero gives the string "0.00", and any other
 * value gives a boxed decimal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DecimalFormaterRetail : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DecimalFormaterRetail";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Formata um número para decimal no padrão Oracle Retail";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor formatado em decimal no padrão Sefaz";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor",
                                                                                             Description = "Valor inteiro a ser formatado",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // Parses with the invariant culture. Non-numeric input throws.
            var doubleNumber = Convert.ToDouble(Convert.ToString(pars[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

            // Zero, including "-0" and "0.000", returns the text "0.00" so two decimal places
            // show. Other values keep only the places the decimal carries, so "12.5" gives 12.5,
            // not 12.50.
            if(doubleNumber == 0) return "0.00";

            // The value passes through double before it becomes a decimal, so it has double
            // precision rather than the exact digits of the input text.
            var decimalNumber = Convert.ToDecimal(doubleNumber);

            return decimalNumber;
        }
    }
}
