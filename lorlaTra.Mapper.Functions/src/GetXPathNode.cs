/*
 * Exposes a mapping function that takes an XML string, a tag name or XPath, and a namespace flag,
 * and returns the inner XML of the first matching node. Execute passes its three arguments to
 * GetValueByXPathComplete, which can strip namespaces through the recursive RemoveAllNamespaces,
 * then loads and searches the document. Any failure yields an empty string.
 */
using System;
using System.Xml;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System.Linq;
using System.Xml.Linq;

namespace lorlaTra.Mapper.Functions
{
    public class GetXPathNode : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "GetXPathNode"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        /// <summary>
        /// The parameter order registered here must match the pars indexes read in Execute.
        /// </summary>
        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que retorna o node de um xPath",
                ReturnDescription = "Retorna um node capturado",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO { Name = "Documento", Description = "Parâmetro com o counteúdo do arquivo", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "XPath", Description = "Parâmetro com o XPath desejado", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Remove Namespaces", Description = "Parâmetro para remover o namespaces", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // This call is outside the try block, so pars must hold three non-null entries.
            var value = GetValueByXPathComplete(pars[0].ToString(), pars[1].ToString(), pars[2].ToString());

            return value;
        }

        public override void Dispose() { }

        public string GetValueByXPathComplete(string content, string xPathFind, string removeNameSpace)
        {
            try
            {
                // Only this exact declaration text is removed; a declaration with an encoding
                // stays.
                content = content.Replace("<?xml version=\"1.0\"?>", "");
                // The flag is compared case-insensitively, so "True" also strips namespaces.
                if (removeNameSpace.ToLower() == "true") content = RemoveAllNamespaces(content);

                var xmlResultado = new XmlDocument();
                xmlResultado.XmlResolver = null;
                xmlResultado.LoadXml(content);

                // The value is first tried as an element name, so "item" matches every item
                // element; only with no match is it evaluated as XPath, such as "/root/item".
                var xmlNodeList = xmlResultado.GetElementsByTagName(xPathFind);
                if (xmlNodeList.Count < 1) xmlNodeList = xmlResultado.SelectNodes(xPathFind);

                if (xmlNodeList.Count < 1)
                {
                    return string.Empty;
                }

                // InnerXml gives the node's content without its own tags; later matches are
                // ignored.
                return xmlNodeList[0].InnerXml;
            }
            catch
            {
                // Malformed XML or an invalid XPath lands here, the same as no match.
                return string.Empty;
            }
        }

        public static string RemoveAllNamespaces(string xmlDocument)
        {
            var xml = RemoveAllNamespaces(XElement.Parse(xmlDocument));

            return xml.ToString();
        }

        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            XElement xElement;

            //para a recursiva nos atributos
            if (!xmlDocument.HasElements)
            {
                // A leaf keeps only its local name, text value and non-declaration attributes.
                xElement = new XElement(xmlDocument.Name.LocalName);
                xElement.Value = xmlDocument.Value;

                foreach (var attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
                    xElement.Add(attribute);

                return xElement;
            }

            // For example, <a:r xmlns:a="u"><a:x>1</a:x></a:r> becomes <r><x>1</x></r>.
            return new XElement(xmlDocument.Name.LocalName,
                xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration),
                xmlDocument.Nodes().Select(n => n is XElement ? (object)RemoveAllNamespaces((XElement)n) : n));
        }

        #endregion
    }
}
