/*
 * Encodes the first argument's text as UTF-16 little-endian bytes and returns them as Base64;
 * ConvertFromBase64String undoes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertToBase64String : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertToBase64String";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Converte um conteúdo string para Base64 utilizando codificação unicode";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o conteúdo convertido em Base64";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Conteúdo",
                                                                                             Description = "Valor do Base64 codificado",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // base64string holds the plain input text. A null argument throws here, since nothing
            // catches it.
            var base64string = pars[0].ToString();
            // Encoding.Unicode gives two bytes per code unit, so "A" becomes 0x41 0x00 and the
            // result is "QQA=" rather than the "QQ==" of UTF-8. Output from this function must be
            // read back as UTF-16, not with a UTF-8 decoder.
            byte[] encodeByte = Encoding.Unicode.GetBytes(base64string);

            return Convert.ToBase64String(encodeByte);
        }
    }
}
