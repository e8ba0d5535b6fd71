/*
 * Escapes or unescapes XML text with HttpUtility's HTML encoding, as chosen by a numeric code in
 * the first argument.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Web;
using System;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class XmlFormater : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "XmlFormater";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Realiza formatação parametrizada de XML";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o XML formatado";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "FormaterID", Description = "1 - Escape, 2 - Unescape", Required = true},
            new FunctionParameterInfo{Name = "XMLDocument", Description = "Documento XML o qual será formatado", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            // Non-numeric text throws FormatException; null becomes 0, which selects neither case.
            var formaterId = Convert.ToInt32(pars[0]);
            var xmlDocument = pars[1].ToString();

            switch (formaterId)
            {
                // HtmlEncode turns "<a href=\"x\">&</a>" into "&lt;a
                // href=&quot;x&quot;&gt;&amp;&lt;/a&gt;"; code 2 reverses this with HtmlDecode.
                case 1:
                    return EscapeXml(xmlDocument);
                case 2:
                    return UnescapeXml(xmlDocument);
            }

            // Reached for any code other than 1 or 2.
            return string.Empty;
        }

        private string EscapeXml(string xmlDocument)
        {
            return HttpUtility.HtmlEncode(xmlDocument);
        }
        
        private string UnescapeXml(string xmlDocument)
        {
            return HttpUtility.HtmlDecode(xmlDocument);
        }
    }
}
