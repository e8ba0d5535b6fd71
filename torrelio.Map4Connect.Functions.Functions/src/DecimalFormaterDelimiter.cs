/*
 * Normalizes a number string to a chosen decimal separator and a fixed count of decimal places.
 * The last separator found, dot or comma, is taken as the decimal point, and any earlier ones are
 * dropped as group separators. The fraction is then cut or padded with zeros to the requested
 * length, never rounded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DecimalFormaterDelimiter : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DecimalFormaterDelimiter";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Formata um numero conforme o número de casas decimais";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor formatado em decimal";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Valor",
                                                                                             Description = "Valor inteiro a ser formatado",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Casas decimais",
                                                                                             Description = "Quantidade de casas decimais do número depois de formatado",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Delimitador",
                                                                                             Description = "Delimitador de entrada: /r/n 1. Troca Ponto ou Vírgula por Ponto /r/n 2. Troca Ponto ou Vírgula por Vírgula",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            var value = pars[0].ToString();
            // The place count is converted before the try, so a count that is not a number throws
            // to the caller.
            var decimalPlaces = Convert.ToInt32(pars[1]);
            // Option "1" gives output with a dot, and option "2" or any other value gives a comma.
            // The value first has its dots and commas unified into one character, and
            // incomingDelimiter is what is written back between the whole part and the fraction.
            var decimalDelimiter = pars[2].ToString() == "1" ? ',' : '.';
            var incomingDelimiter = pars[2].ToString() == "1" ? '.' : ',';
            // This stays "0" when the value has no separator, so "12" with 2 places and option "1"
            // gives "12.00".
            var rvalue = "0";
            
            if (string.IsNullOrEmpty(value)) return value;

            // A leading separator gets a zero in front of it, so ",5" becomes "0,5" and keeps a
            // whole part.
            if (value.StartsWith(".") || value.StartsWith(","))
                value = "0" + value;

            value = value.Replace(incomingDelimiter, decimalDelimiter);

            try
            {
                var vsplit = value.Split(decimalDelimiter);

                // Everything after the last separator is the fraction, and the join below puts
                // together all pieces before it. Example with option "1" and 2 places: "1.234,5"
                // is unified to "1,234,5", split into "1", "234" and "5", and rebuilt as
                // "1234.50".
                if (vsplit.Length > 1)
                    rvalue = vsplit[vsplit.Length - 1];

                // "3.14159" with 2 places keeps "14" and gives "3.14", cutting the fraction rather
                // than rounding it.
                if (rvalue.Length > decimalPlaces)
                    rvalue = rvalue.Substring(0, decimalPlaces);
                else
                    rvalue = rvalue.PadRight(decimalPlaces, '0');

                return string.Format("{0}{1}{2}", string.Join("", vsplit, 0, Math.Max(1, vsplit.Length - 1)), incomingDelimiter, rvalue);
            }
            catch (Exception)
            {
                // This is reached, for example, when decimalPlaces is negative. The value returned
                // already has its separators unified.
                return value;
            }
        }
    }
}
