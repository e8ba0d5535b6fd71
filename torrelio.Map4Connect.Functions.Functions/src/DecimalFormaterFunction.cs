/*
 * Turns an integer string into a decimal string by placing a point a given number of digits from
 * the right, so "12345" with 2 places becomes "123.45". Values that already contain a dot are
 * returned unchanged, and an empty value gives null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DecimalFormaterFunction : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "FormaterDecimal";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Formata um número inteiro conforme o número de casas decimais. Havendo ponto no conteudo a função nao faz nada.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor formatado em decimal";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor",
                                                                                             Description = "Calor inteiro a ser formatado",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Casas",
                                                                                             Description = "Quantidade de casas decimais do número depois de formatado",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // Convert.ToString turns a null argument into an empty string, which the check below
            // maps to null.
            var value = Convert.ToString(pars[0]);
            var decimalPlaces = Convert.ToInt32(pars[1]);

            if (string.IsNullOrEmpty(value)) return null;
            
            if (!value.Contains("."))
            {
                // Left-pads so at least one integer digit precedes the point. For example, "5"
                // with 2 places becomes "005" and then "0.05". A minus sign is set aside first.
                var negative = value[0] == '-';
                if (negative) value = value.Substring(1);
                if (value.Length <= (decimalPlaces + 1)) value = value.PadLeft(decimalPlaces + 1, '0');

                var valueLength = value.Length;

                // This is where the point goes, counted from the left: the length minus the number
                // of places.
                var foo = valueLength - decimalPlaces;

                value = value.Insert(foo, ".");

                var result = value.ToCharArray();

                var finalValue = string.Empty;
                var flagFinal = false;
                var decimalPart = string.Empty;

                // The scan runs from the end. Characters after the point gather in finalValue,
                // with the point put in front, and characters before it gather in decimalPart. For
                // "123.45", finalValue becomes ".45" and decimalPart becomes "123".
                for (var i = result.Length - 1; i >= 0; i--)
                {
                    if (result[i].Equals('.'))
                    {
                        flagFinal = true;
                        finalValue = string.Format("{0}{1}", result[i], finalValue);

                        continue;
                    }
                    if (flagFinal)
                        decimalPart = string.Format("{0}{1}", result[i], decimalPart);
                    else
                        finalValue = string.Format("{0}{1}", result[i], finalValue);
                }

                // Convert.ToInt32 drops leading zeros from the whole part, so "0012345" with 2
                // places gives "123.45", and the padded "0.05" keeps its single "0". The whole
                // part must fit in an Int32, since a longer one throws and nothing here catches
                // it.
                var rvalue = string.Format("{0}{1}{2}", negative ? "-" : string.Empty, Convert.ToInt32(decimalPart), finalValue);

                return rvalue;
            }

            // Only a dot counts, so any input such as "1.5" skips formatting entirely.
            return value;
        }
    }
}
