/*
 * Turns an integer digit string into a decimal string by placing a point a given number of digits
 * from the right. Execute passes the value and the decimal count to FormaterDecimal, which pads
 * the digits, inserts the point, splits the text into integer and fraction parts and rebuilds it
 * with the sign.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;

namespace lorlaTra.Mapper.Functions
{
    public class DecimalFormaterFunction : FunctionMember
    {
        public override string Name
        {
            get { return "FormaterDecimal"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            SignatureFunction decimalFormaterSignature = new SignatureFunction
            {
                Description = "Função que formata um numero inteiro conforme o número de casas decimais. Havendo ponto no conteudo a função nao faz nada.",
                ReturnDescription = "Retorna um valor formatado em decimal",
                ReturnType = TypeEnum.STRING
            };

            decimalFormaterSignature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Valor",
                Description = "Parâmetro com o valor inteiro a ser formado",
                Type = TypeEnum.STRING
            });

            decimalFormaterSignature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "NumeroCasasDecimais",
                Description = "Parâmetro com a quantidade de caracteres especiais",
                Type = TypeEnum.INTEGER
            });

            AddNewSignature(decimalFormaterSignature);
        }

        public override object Execute(object[] pars)
        {
            // A null value returns null before the decimal count is converted.
            if (pars[0] == null) return null;

            string retorno = FormaterDecimal(pars[0].ToString(), Convert.ToInt32(pars[1]));
            return retorno;
        }

        private string FormaterDecimal(string value, int decimalNumber)
        {
            if (string.IsNullOrEmpty(value)) return null;
            // Text that already contains a point skips all steps and is returned unchanged.
            if (!value.Contains("."))
            {
                // The minus sign is removed so that padding and the point position count only
                // digits; it is put back when the result is built.
                bool negativo = value[0] == '-';
                if (negativo) value = value.Substring(1);
                // Padding to one more digit than the decimal count keeps at least one integer
                // digit: "5" with 2 decimals becomes "005", then "0.05".
                if (value.Length <= decimalNumber + 1)
                    value = value.PadLeft(decimalNumber + 1, '0');

                int tamanhoValor = value.Length;
                // For "12345" with 2 decimals the point goes at index 3, giving "123.45".
                int tamanhoInteiro = tamanhoValor - decimalNumber;
                value = value.Insert(tamanhoInteiro, ".");

                char[] ch = value.ToCharArray();
                string decimalPart = string.Empty;
                bool decimalFound = false;
                string intPart = string.Empty;

                // Walking from the end, characters go into the fraction until the single inserted
                // point is reached, and into the integer part after it, so "123.45" yields "123"
                // and ".45".
                for (int i = ch.Length - 1; i >= 0; i--)
                {
                    if (ch[i].Equals('.'))
                    {
                        decimalFound = true;
                        decimalPart = string.Format("{0}{1}", ch[i], decimalPart);
                    }
                    else
                    {
                        if (decimalFound)
                            intPart = string.Format("{0}{1}", ch[i], intPart);
                        else
                            decimalPart = string.Format("{0}{1}", ch[i], decimalPart);
                    }
                }

                // Convert.ToInt32 drops leading zeros from the integer part, so "00123" with 2
                // decimals gives "1.23"; that part must fit in an int. "-7" with 2 decimals gives
                // "-0.07".
                string newValue = string.Format("{0}{1}{2}", negativo ? "-" : string.Empty, Convert.ToInt32(intPart), decimalPart);
                return newValue;
            }
            return value;
        }

        public override void Dispose()
        {
        }
    }
}
