/*
 * Rewrites a number that uses point or comma separators as plain digits, one chosen decimal
 * separator and a fixed count of decimal places. Execute hands the parameters to FormaterDecimal.
 * It unifies both separators, splits on the result, treats the last piece as the fraction and
 * joins the other pieces, ungrouped, into the integer part. The fraction is cut or right-padded
 * with zeros to the requested width. Empty input, and failures before the split, give null.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;

namespace lorlaTra.Mapper.Functions
{
    public class DecimalFormaterDelimiter : FunctionMember
    {
        public override string Name => "DecimalFormaterDelimiter";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que formata um numero conforme o número de casas decimais",
                ReturnDescription = "Retorna um valor formatado em decimal",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Valor",
                Description = "Parâmetro com o valor inteiro a ser formado",
                Type = TypeEnum.STRING
            });

            sign.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "NumeroCasasDecimais",
                Description = "Parâmetro com a quantidade de caracteres especiais",
                Type = TypeEnum.INTEGER
            });

            sign.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Delimitador",
                Description = "Parâmetro com o delimitador de entrada onde:\r\n" +
                              "1 - Cliente envia como Ponto ou Virgula - Troca Ponto ou Virgula por Ponto, Faz Split do Ponto Sai Ponto\r\n" +
                              "2 - Cliente envia como Ponto ou Virgula - Troca Ponto ou Virgula por Virgula, Faz Split do Virgula Sai Virgula",
                Type = TypeEnum.STRING
            });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            string valor = FormaterDecimal(pars);
            return valor;
        }

        public string FormaterDecimal(object[] pars)
        {
            try
            {
                string valor = pars[0].ToString();

                if (!string.IsNullOrEmpty(valor))
                {
                    // ".5" becomes "0.5", so the integer part is never empty.
                    if (valor.StartsWith(".") || valor.StartsWith(","))
                        valor = "0" + valor;

                    int numeroCasasDecimais = Convert.ToInt32(pars[1]);

                    // Only the exact text "1" selects mode 1 (split on comma, emit point). Any
                    // other value, "2" or "x" alike, gets mode 2: split on point, emit comma.
                    string separador = pars[2].ToString() == "1" ? "," : ".";

                    string invertedSeparador = pars[2].ToString() == "1" ? "." : ",";

                    string centavos = "0";

                    // In mode 2, "1.234,56" becomes "1.234.56", so either kind of separator counts
                    // as a split point.
                    valor = valor.Replace(invertedSeparador, separador);

                    try
                    {
                        // The last piece is the fractional part and the earlier pieces form the integer
                        // part; with input "1.234,56" and mode "1" the pieces are "1", "234", "56".
                        string[] dataValorDecimalSplited = valor.Split(separador, StringSplitOptions.None);

                        // With no separator the array holds one piece, and the fraction stays "0".
                        if (dataValorDecimalSplited.Length > 1)
                            centavos = dataValorDecimalSplited[dataValorDecimalSplited.Length - 1];

                        // The fraction is cut, not rounded: "3.149" with 2 places gives "14". "5"
                        // with 3 places pads the default "0" to "000".
                        if (centavos.Length > numeroCasasDecimais)
                            centavos = centavos.Substring(0, numeroCasasDecimais);
                        else
                            centavos = centavos.PadRight(numeroCasasDecimais, '0');

                        // Math.Max keeps the lone piece when there was no separator. So "12" in
                        // mode 2 with 3 places gives "12" + "," + "000" = "12,000".
                        return $"{string.Join("", dataValorDecimalSplited, 0, Math.Max(1, dataValorDecimalSplited.Length - 1))}{invertedSeparador}{centavos}";
                    }
                    catch (Exception)
                    {
                        // A negative place count makes Substring throw, so the value comes back
                        // with its separators unified but otherwise unformatted.
                        return valor;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void Dispose()
        {
        }
    }
}
