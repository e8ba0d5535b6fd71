/*
 * Decodes Base64 text into a string for the mapping engine. Execute takes the first parameter's
 * text, and DecodeFrom64ToString turns it into bytes and reads them as UTF-16 little-endian
 * characters. Nothing is caught here, so invalid Base64 or a null parameter throws to the caller.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class ConvertFromBase64String : FunctionMember
    {
        public override string Name => "ConvertFromBase64String";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que converte um valor base64 para string",
                ReturnDescription = "Retorna um valor string a partir de um base64",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Valor1", Description = "Parâmetro com o base64 codificado.", Type = TypeEnum.STRING });
            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            string encodedData = pars[0].ToString();
            return DecodeFrom64ToString(encodedData);
        }

        public override void Dispose()
        {
        }

        private string DecodeFrom64ToString(string encodedData)
        {
            byte[] encodedDataAsBytes
                  = Convert.FromBase64String(encodedData);
            // Encoding.Unicode reads two bytes per character, so "QQA=" (bytes 0x41, 0x00) gives
            // "A". Base64 made from UTF-8 or ASCII bytes pairs those bytes into unrelated
            // characters.
            return System.Text.Encoding.Unicode.GetString(encodedDataAsBytes);
        }
    }
}
