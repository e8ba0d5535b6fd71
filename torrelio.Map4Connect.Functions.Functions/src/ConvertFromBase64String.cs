/*
 * Decodes a Base64 argument and reads the bytes as UTF-16 little-endian text. It is the
 * fixed-encoding counterpart of ConvertFromBase64Encoding and the reverse of
 * ConvertToBase64String.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertFromBase64String : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertFromBase64String";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Converte um conteúdo Base64 para string utilizando codificação unicode";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o conteúdo convertido em string";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Conteúdo",
                                                                                             Description = "Conteúdo Base64 a ser codificado",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            var base64string = pars[0].ToString();
            // Invalid Base64 throws a FormatException, and nothing here catches it.
            byte[] encodeByte = Convert.FromBase64String(base64string);

            // Encoding.Unicode reads two bytes per code unit, so Base64 made from UTF-8 or ASCII
            // bytes comes out as different characters. Example: "QQA=" gives "A", while "QQ=="
            // does not.
            return Encoding.Unicode.GetString(encodeByte);
        }
    }
}
