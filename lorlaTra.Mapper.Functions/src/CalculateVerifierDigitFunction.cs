/*
 * Computes a single check digit for an access key with a weighted modulus-11 sum and exposes it as
 * a mapper function. Execute passes the text of the first parameter to the static
 * CheckVerifierDigit, which can also be called directly. A null first parameter throws before that
 * call.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class CalculateVerifierDigitFunction : FunctionMember
    {
        public override string Name
        {
            get { return "CalculateVerifierDigit"; }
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
            //Defina informações da função.
            var signature = new SignatureFunction
            {
                Description = "Função para calcular digito verificador",
                ReturnDescription = "Retorna o digito verificador",
                ReturnType = TypeEnum.String
            };

            //Adicione um ou mais parametros.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "AccessKey", Description = "Parâmetro que espera receber uma chave de acesso com ou sem prefixo.", Type = TypeEnum.String });

            //Adicione a assinatura da função.
            AddNewSignature(signature);
        }


        public override object Execute(object[] pars)
        {
            var result = CheckVerifierDigit(pars[0].ToString());


            return result;
        }

        /// <summary>
        /// These are weights applied left to right to the digits of the key, starting 4, 3, 2 and
        /// then repeating 9 down to 2.
        /// </summary>
        private static readonly int[] ValidationArray = new[]
                                                            {
                                                                4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8,
                                                                7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3
                                                                , 2
                                                            };

        /// <summary>
        /// The key holds digits, optionally after a letter prefix that is skipped. A later letter or more
        /// than 43 digits throws inside the loop and is rethrown with the key in the message.
        /// </summary>
        public static string CheckVerifierDigit(string accessKey)
        {
            //  se ((a % 11) < 2)     c = 0   senão   c = (11-(a % 11))

            try
            {
                var celula = ValidationArray;
                var somaResultante = 0;
                // posicao counts the digits consumed and indexes the weights. While it is zero,
                // letters are treated as a prefix, so the leading letters in 'AB12' are skipped.
                var posicao = 0;
                for (int k = 0; k < accessKey.Length; k++)
                {
                    if (posicao == 0 && char.IsLetter(accessKey[k]))
                        continue;
                    // Each character is parsed on its own. A leading space or punctuation mark is
                    // not skipped the way a letter is, and it makes this line throw.
                    var n = (Convert.ToInt32(accessKey[k].ToString()) * celula[posicao++]);
                    somaResultante += n;
                }

                // Worked example: key '12' gives 1*4 + 2*3 = 10, remainder 10, digit 11 - 10 = 1.
                // A sum of 22 gives remainder 0 and digit 0.
                var valorModulo = somaResultante % 11;

                int valorFunaldo;
                // Remainders 0 and 1 map to 0, and remainders 2 to 10 map to 9 down to 1, so the
                // result is always one digit from 0 to 9.
                if (valorModulo > 1)
                    valorFunaldo = 11 - valorModulo;
                else
                    valorFunaldo = 0;

                return Convert.ToString(valorFunaldo);
            }
            catch (Exception)
            {
                // The original exception is dropped, and only this message with the key reaches
                // the caller; a null key also ends here.
                throw new Exception("O valor de chave de acesso informado é inválido. Valor: " + accessKey);
            }
        }

        public override void Dispose()
        {

        }
    }
}
