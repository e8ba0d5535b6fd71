/*
 * Evaluates an XPath expression against an XML document and returns the string value of the first
 * selected node, or an empty string when nothing matches. GetValueByXPathComplete can first
 * rebuild the document without namespaces, through the two RemoveAllNamespaces overloads. It then
 * loads the text into an XPathDocument and walks the selection.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Linq;
using System.Xml.Linq;

namespace lorlaTra.Mapper.Functions
{
    public class GetXPathValue : FunctionMember
    {
        public override string Name => "GetXPathValue";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que retorna valor de xPath",
                ReturnDescription = "Retorna um valor capturado",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Documento", Description = "Parâmetro com o counteúdo do arquivo", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "XPath", Description = "Parâmetro com o XPath desejado", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "removeNameSpace", Description = "true para remover e false para não remover", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // pars needs at least three entries. A null third entry just skips namespace removal.
            string value = GetValueByXPathComplete(
                pars[0].ToString(),
                pars[1].ToString(),
                pars[2]?.ToString()?.ToLower());

            return value;
        }

        public override void Dispose()
        {
        }

        public string GetValueByXPathComplete(string content, string xPathFind, string removeNameSpace = null)
        {
            // Only this exact declaration text is removed; a declaration carrying an encoding or
            // standalone attribute stays in the content.
            content = content.Replace("<?xml version=\"1.0\"?>", "");
            // Without this, elements under a default namespace can't be matched by an unprefixed
            // path such as "/order/id", because the query has no namespace manager.
            if (removeNameSpace?.ToLower() == "true") content = RemoveAllNamespaces(content);
            byte[] byteArray = Encoding.UTF8.GetBytes(content);
            MemoryStream stream = new MemoryStream(byteArray);
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XPathDocument document = new XPathDocument(XmlReader.Create(stream, settings));
            XPathNavigator navigator = document.CreateNavigator();

            // An invalid expression throws here, outside the try, and reaches the caller. So does
            // an expression whose result isn't a node set, such as "count(//a)", once Select runs.
            XPathExpression compiledExpression = navigator.Compile(xPathFind);

            XPathNodeIterator iterator = navigator.Select(compiledExpression);
            try
            {
                while (iterator.MoveNext())
                {
                    // For an element, the string value is all descendant text joined:
                    // "<a><b>1</b><b>2</b></a>" with "/a" gives "12".
                    XPathNavigator node = iterator.Current.Clone();

                    if (!(node is null))
                        return node.Value;
                }
            }
            catch 
            {
                return string.Empty;
            }

            return string.Empty;
        }

        public string RemoveAllNamespaces(string xmlDocument) //Método remove todos os namespace de um xml string
        {
            XElement xmlDocumentWithoutNs = RemoveAllNamespaces(XElement.Parse(xmlDocument));
            return xmlDocumentWithoutNs.ToString();
        }

        private XElement RemoveAllNamespaces(XElement e) //Método remove todos os namespace de um xml element
        {
            // Rebuilds each element under its local name and recurses into child elements. Other
            // nodes are copied unchanged, namespace declarations are dropped, and the remaining
            // attributes keep only their local names. For example, "<x:a xmlns:x='u' x:k='1'/>"
            // becomes "<a k=\"1\" />".
            return new XElement(e.Name.LocalName, (from n in e.Nodes()
                                                   select ((n is XElement) ? RemoveAllNamespaces(n as XElement) : n)), (e.HasAttributes) ?
                                                   (from a in e.Attributes()
                                                    where (!a.IsNamespaceDeclaration)
                                                    select new XAttribute(a.Name.LocalName, a.Value)) : null);
        }
    }
}
