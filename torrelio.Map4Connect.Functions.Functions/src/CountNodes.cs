/*
 * Counts how many elements in an XML string carry a given tag name: Execute parses the first
 * argument into an XmlDocument and counts the matches for the second. Parse errors are not caught,
 * so malformed XML reaches the caller as an XmlException.
 */
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CountNodes : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "CountNodes";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Verifica a quantidade de vezes que se repete determinada tag de um xml.";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna a quantidade.";

        /// <summary>
        /// Expression-bodied, so each read builds a new list; entry order matches the positions
        /// Execute reads from pars.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Documento", Description = "Conteúdo do xml", Required = true},
            new FunctionParameterInfo{Name = "Nome da Tag", Description = "Parâmetro com nome da tag que será contabilizada", Required = true}
        };

        public override object Execute(params object[] pars)
        {
            var xml = pars[0].ToString();
            var tagName = pars[1].ToString();

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities that the
            // document references.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            // Matching is by qualified name, so in "<a><b/><x:b xmlns:x='u'/></a>" the tag "b"
            // gives 1, not 2; "*" counts every element.
            return doc.GetElementsByTagName(tagName).Count;
        }
    }
}
