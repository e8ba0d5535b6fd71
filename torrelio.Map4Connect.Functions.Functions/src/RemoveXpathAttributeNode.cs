/*
 * Returns the first element with a given tag name, with one attribute removed, as XML text. It
 * first drops one exact form of the XML declaration. It can optionally rebuild the document with
 * namespaces stripped, through the recursive RemoveAllNamespaces. It then loads the text into an
 * XmlDocument and looks the element up by tag name, so the second parameter is a name and is not
 * evaluated as an XPath. Only that element's markup is returned, never the whole document. A
 * missing element or any failure inside RemoveNode gives an empty string.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class RemoveXpathAttributeNode : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RemoveXpathAttributeNode"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Busca o nó pelo nome da tag passada"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna somente o nó da tag passada com o atributo removido"; } }
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>()
                {
                    new FunctionParameterInfo()
                    {
                        Name = "Documento",
                        Description = "Counteúdo do arquivo",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Nome da tag",
                        Description = "nome da tag para ser retornada",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Atributo",
                        Description = "Atributo para ser removido do nome da tag passada",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Remove Namespaces",
                        Description = "Usado para remover os namespaces usando True ou False",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            string document = pars[0].ToString();
            string xPath = pars[1].ToString();
            string attribute = pars[2].ToString();
            // These ToString calls run outside any try block, so a null parameter throws to the
            // caller. The flag is compared without regard to case, so only "true", "True" and
            // similar enable namespace removal.
            string removeNameSpace = pars[3].ToString();

            string result = RemoveNode(document, xPath, attribute, removeNameSpace);

            return result;
        }

        public string RemoveNode(string document, string xPath, string attribute, string removeNameSpace)
        {
            try
            {
                // Only this exact declaration text is removed; a declaration with an encoding or
                // other attributes stays.
                document = document.Replace("<?xml version=\"1.0\"?>", "");
                if (removeNameSpace.ToLower() == "true")
                    document = RemoveAllNamespaces(document);

                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources that the document refers to are not fetched
                // during LoadXml.
                doc.XmlResolver = null;
                doc.LoadXml(document);
                // GetElementsByTagName matches the qualified name. When namespaces are kept, a
                // prefixed element must be asked for as "p:Item"; after namespace removal, "Item"
                // is enough. A miss yields null here.
                XmlNode node = doc.GetElementsByTagName(xPath)[0];
                if (node == null)
                    return string.Empty;
                node.Attributes.Remove(node.Attributes[attribute]);

                // OuterXml covers the found element and its descendants only.
                return node.OuterXml;
            }
            catch
            {
                // Parse errors and lookup errors produce the same empty string as a missing
                // element, so callers cannot tell them apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// XElement.ToString indents its output, so enabling namespace removal also reformats the
        /// whitespace of the document.
        /// </summary>
        public static string RemoveAllNamespaces(string xmlDocument)
        {
            XElement xmlDocumentWithoutNs = RemoveAllNamespaces(XElement.Parse(xmlDocument));

            return xmlDocumentWithoutNs.ToString();
        }

        /// <summary>
        /// Rebuilds the tree with local names only; every element keeps its attributes (bar namespace
        /// declarations), and an element with children keeps its text nodes too.
        /// </summary>
        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            XElement xmlDocumentWithoutNs;
            // For a leaf, Value copies only its text, so comments or other non-element nodes
            // inside a leaf are dropped. Attributes keep their own names, so an attribute that has
            // a namespace still carries it.
            if (!xmlDocument.HasElements)
            {
                xmlDocumentWithoutNs = new XElement(xmlDocument.Name.LocalName);
                xmlDocumentWithoutNs.Value = xmlDocument.Value;

                foreach (XAttribute attribute in xmlDocument.Attributes())
                    if (!attribute.IsNamespaceDeclaration)
                        xmlDocumentWithoutNs.Add(attribute);

                return xmlDocumentWithoutNs;
            }
            else
                xmlDocumentWithoutNs = new XElement(xmlDocument.Name.LocalName,
                    xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration),
                    xmlDocument.Nodes().Select(n => n is XElement ? (object)RemoveAllNamespaces((XElement)n) : n));

            return xmlDocumentWithoutNs;
        }
    }
}
