/*
 * Wraps a value in an XML CDATA section so any markup inside it is carried as text.
 * CompressionHelper strips this wrapped form again before it decompresses.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CDataString : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "CDataString";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Coloca um conteúdo dentro de um CData";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor dentro de um CData";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Texto original",
                                                                                             Description = "Texto de entrada para colocar em um CData",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // With no arguments, text stays null, and the next line then returns an empty string
            // rather than an empty section.
            var text = pars.Length > 0 ? pars[0].ToString() : null;

            // Empty input yields an empty string, not "<![CDATA[]]>". For example, "a<b" becomes
            // "<![CDATA[a<b]]>", with the content left unchanged between the markers.
            return string.IsNullOrEmpty(text) ? string.Empty : string.Format("<![CDATA[{0}]]>", text);
        }
    }
}
