/*
 * Exposes XmlHelper.GetValueByXPathComplete as a function over a document, an XPath expression and
 * a namespace flag. It returns the helper's string, or an empty string if the helper throws.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class GetXPathValue : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "GetXPathValue";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Função que retorna valor de xPath.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor capturado";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Documento", Description = "Parâmetro com o conteúdo do arquivo", Required = true},
            new FunctionParameterInfo{Name = "XPath", Description = "Parâmetro com o XPath desejado", Required = true},
            new FunctionParameterInfo{Name = "RemoveNameSpace", Description = "True para remover e False para não remover", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            string value = string.Empty;
            // These conversions sit outside the try, so a null document or expression throws
            // NullReferenceException rather than returning empty.
            var xml = pars[0].ToString();
            var xpath = pars[1].ToString();
            // Lower-casing normalizes "True" or "TRUE" to "true"; a null flag is kept as null.
            var removerNamespace = pars[2]?.ToString()?.ToLower();

            try
            {
                value = XmlHelper.GetValueByXPathComplete(xml, xpath, removerNamespace);
            }
            catch (Exception)
            {
                // value is not reassigned when the helper throws, so this is always string.Empty.
                return value;
            }

            return value;
        }
    }
}
