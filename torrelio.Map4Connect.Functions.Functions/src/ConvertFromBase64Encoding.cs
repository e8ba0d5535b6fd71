/*
 * Decodes a Base64 argument to bytes and reads them as text in the encoding named by the second
 * argument. Because the encoding is looked up by name, the same Base64 content can give different
 * text depending on that name. ConvertToBase64Encoding does the reverse step when given the same
 * name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ConvertFromBase64Encoding : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ConvertFromBase64Encoding";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Converte um conteúdo Base64 para string conforme o encoding passado";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o conteúdo convertido em string";

        /// <summary>
        /// Position 0 is the Base64 text and position 1 is the encoding name, matching the indexes
        /// Execute reads.
        /// </summary>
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
            var base64string = pars[0].ToString();
            var encoding = pars[1].ToString();
            // Invalid Base64 throws a FormatException here and is not caught, so that error
            // reaches the caller before the encoding name is even checked.
            var encodedByte = Convert.FromBase64String(base64string);

            // Encoding.GetEncoding takes a name such as "utf-8" or "utf-16", and an unknown name
            // throws an ArgumentException. Example: "QQ==" with "utf-8" gives "A", while "QQA="
            // needs "utf-16" to give the same "A".
            var typeEncoding = Encoding.GetEncoding(encoding);
            return typeEncoding.GetString(encodedByte);
        }
    }
}
