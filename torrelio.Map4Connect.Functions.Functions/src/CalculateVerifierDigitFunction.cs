/*
 * Computes a modulo-11 check digit for a numeric access key and returns it as a one-character
 * string. Execute passes the text of the first argument to CheckVerifierDigit. That method
 * multiplies each digit by a weight, sums the products and maps the remainder to a digit. Any
 * failure there surfaces as a single exception that carries the rejected key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CalculateVerifierDigitFunction : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "CalculateVerifierDigit";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Calcula dígito verificador";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o dígito verificador";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                      {
                                                          new FunctionParameterInfo
                                                              {
                                                                  Name = "Chave de acesso",
                                                                  Description = "Chave de acesso para ser calculado o dígito verificador",
                                                                  Required = true
                                                              }
                                                      };

        public override object Execute(object[] pars)
        {
            var accessKey = pars[0].ToString();

            var result = CheckVerifierDigit(accessKey);
            return result;
        }

        private string CheckVerifierDigit(string accessKey)
        {
            try
            {
                // There are 43 weights, applied from the key's first digit. They run 4, 3, 2 and
                // then cycle from 9 down to 2, so the 43rd position gets 2. A key longer than 43
                // digits indexes past the table and ends in the catch below.
                int[] pesoChave =
                    {
                        4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2,
                        9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2
                    };

                var tot = 0;
                // Each character must be a decimal digit, because a letter or space makes
                // Convert.ToInt32 throw. An empty key sums to 0 and yields "0".
                for (var i = 0; i < accessKey.Length; i++)
                {
                    var res = Convert.ToInt32(accessKey[i].ToString()) * pesoChave[i];
                    tot += res;
                }

                var resto = tot%11;
                int result;
                // Remainders 0 and 1 both give digit 0, so the result is always 0 to 9. Example:
                // key "12" gives 1*4 + 2*3 = 10, remainder 10, and digit 11 - 10 = 1.
                if (resto <= 1)
                    result = 0;
                else
                    result = 11 - resto;

                return Convert.ToString(result);
            }
            catch (Exception)
            {
                // The original exception is dropped, so only this message with the key reaches the
                // caller.
                throw new Exception("O valor de chave de acesso informado é inválido. Valor: " + accessKey);
            }
        }
    }
}
