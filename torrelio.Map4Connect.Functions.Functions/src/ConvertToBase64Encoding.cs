/*
 * Encodes the first argument's text into bytes using the encoding named by the second argument,
 * then returns those bytes as Base64. Given the same encoding name, ConvertFromBase64Encoding
 * reverses it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertToBase64Encoding : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertToBase64Encoding";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Converte um conteúdo string para Base64 conforme o encoding passado";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o conteúdo convertido em Base64";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Conteúdo",
                                                                                             Description = "Conteúdo codificado em Base64",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Encoding",
                                                                                             Description = "Encoding que será utilizado na conversão do conteúdo",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // base64string holds the plain input text; Base64 is produced only at the end.
            var base64string = pars[0].ToString();
            var encoding = pars[1].ToString();

            // An unknown encoding name throws an ArgumentException, and nothing here catches it.
            // Characters the chosen encoding cannot represent are replaced by that encoding's
            // fallback before Base64 is applied.
            var typeEncoding = Encoding.GetEncoding(encoding);
            var encodeByte = typeEncoding.GetBytes(base64string);

            // The byte count depends on the encoding. "A" gives "QQ==" with "utf-8" but "QQA="
            // with "utf-16", since UTF-16 writes two bytes per code unit.
            return Convert.ToBase64String(encodeByte);
        }
    }
}
