/*
 * Turns objects into XML text and back, and reads, sets, removes or adds nodes of an XML string by
 * XPath. Every XPath method first parses the text through CreateDocument, which drops a leading
 * BOM and, when removeNamespaces is true, rebuilds the tree with local names only so an XPath
 * without prefixes can match. The editing methods return the changed document as OuterXml and
 * leave the input string untouched.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using Wmhelp.XPath2;

namespace torrelio.MicroFlow.Util
{
    /// <summary>
    /// Serializacao XML e leitura/alteracao de documentos por XPath.
    /// </summary>
    public static class XmlHelper
    {
        #region Serializacao

        /// <summary>
        /// Extension on string; RemoveBOM drops a leading U+FEFF, or its three-character Latin-1
        /// form, before the serializer reads the text.
        /// </summary>
        public static T XmlDeserialize<T>(this string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(RemoveBOM(xml)))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Serializa o objeto; xmlDeclaration inclui o cabecalho &lt;?xml?&gt; e namespaces os
        /// atributos xmlns:xsi/xmlns:xsd.
        /// </summary>
        public static string XmlSerialize<T>(T obj, bool xmlDeclaration = true, bool namespaces = true)
        {
            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = !xmlDeclaration,
                Encoding = new UTF8Encoding(false)
            };

            // The declaration takes its encoding from the TextWriter, not from settings, and a
            // plain StringWriter reports UTF-16, so Utf8StringWriter makes it read utf-8.
            using (var writer = new Utf8StringWriter())
            using (var xmlWriter = XmlWriter.Create(writer, settings))
            {
                if (namespaces)
                {
                    serializer.Serialize(xmlWriter, obj);
                }
                else
                {
                    var emptyNamespaces = new XmlSerializerNamespaces();
                    // An empty prefix mapped to the empty namespace stops XmlSerializer from
                    // adding its default xmlns:xsi and xmlns:xsd declarations to the root.
                    emptyNamespaces.Add(string.Empty, string.Empty);
                    serializer.Serialize(xmlWriter, obj, emptyNamespaces);
                }

                xmlWriter.Flush();
                return writer.ToString();
            }
        }

        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        #endregion

        #region XPath

        /// <summary>
        /// Valor do primeiro no selecionado pelo XPath (ou do resultado escalar da expressao);
        /// navProperty escolhe a propriedade do XPathNavigator devolvida (Value, OuterXml...).
        /// Vazio quando nada e encontrado.
        /// </summary>
        public static string GetValueByXPathComplete(string xml, string xpath, bool removeNamespaces, string navProperty = "Value")
        {
            var navigator = CreateDocument(xml, removeNamespaces).CreateNavigator();
            // Evaluate gives a node iterator for node sets and a double, string or bool otherwise;
            // count(//item) over three items gives 3.0, which the invariant culture writes as "3".
            var result = navigator.Evaluate(xpath);

            var nodes = result as XPathNodeIterator;
            if (nodes == null)
                return Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture);

            if (!nodes.MoveNext())
                return string.Empty;

            // Read by reflection from the first selected navigator, so navProperty must name one
            // of its public properties, such as Value, OuterXml or InnerXml.
            var value = nodes.Current.GetType().GetProperty(navProperty).GetValue(nodes.Current, null);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Valor da expressao XPath 2.0 (primeiro no, ou o resultado atomico).
        /// </summary>
        public static string GetValueByXPath2(string xml, string xpath)
        {
            var navigator = CreateDocument(xml, false).CreateNavigator();
            var result = navigator.XPath2Evaluate(xpath);

            var nodes = result as XPath2NodeIterator;
            // A node sequence yields its first item's string value, or empty when it has none; an
            // atomic result is converted with the invariant culture.
            if (nodes != null)
                return nodes.MoveNext() ? nodes.Current.Value : string.Empty;

            return Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Grava value em todos os nos selecionados pelo XPath e devolve o documento.
        /// </summary>
        public static string SetValueByXpath(string xml, string xpath, string value, bool removeNamespaces)
        {
            var document = CreateDocument(xml, removeNamespaces);
            foreach (XmlNode node in document.SelectNodes(xpath))
            {
                // Elements get InnerText, which replaces all their children with one text node;
                // for <p><b>1</b></p>, //p and value 9 the result is <p>9</p>.
                if (node.NodeType == XmlNodeType.Element)
                    node.InnerText = value;
                else
                    node.Value = value;
            }

            return document.OuterXml;
        }

        /// <summary>
        /// Remove todos os nos selecionados pelo XPath e devolve o documento.
        /// </summary>
        public static string RemoveNodeByXpath(string xml, string xpath, bool removeNamespaces)
        {
            var document = CreateDocument(xml, removeNamespaces);
            // Matches are copied to a list before any removal, so taking nodes out of the tree
            // does not disturb the enumeration.
            foreach (XmlNode node in document.SelectNodes(xpath).Cast<XmlNode>().ToList())
            {
                var attribute = node as XmlAttribute;
                // An attribute has no ParentNode, so it is removed from its owner element's
                // attribute collection instead.
                if (attribute != null)
                    attribute.OwnerElement.Attributes.Remove(attribute);
                else
                    node.ParentNode.RemoveChild(node);
            }

            return document.OuterXml;
        }

        /// <summary>
        /// Acrescenta o XML childXml como ultimo filho do no selecionado por parentXpath e devolve
        /// o documento.
        /// </summary>
        public static string CreateNodeByXpath(string xml, string parentXpath, string childXml, bool removeNamespaces)
        {
            var document = CreateDocument(xml, removeNamespaces);
            var parent = document.SelectSingleNode(parentXpath);

            // Parsed in its own document and then imported, since a node owned by another
            // XmlDocument cannot be appended directly; only the first match of parentXpath
            // receives it.
            var child = new XmlDocument { XmlResolver = null };
            child.LoadXml(removeNamespaces ? RemoveAllNamespaces(childXml) : RemoveBOM(childXml));
            parent.AppendChild(document.ImportNode(child.DocumentElement, true));

            return document.OuterXml;
        }

        /// <summary>
        /// Devolve o documento sem namespaces (elementos e atributos so com o nome local).
        /// </summary>
        public static string RemoveAllNamespaces(string xmlDocument)
        {
            return RemoveAllNamespaces(XElement.Parse(RemoveBOM(xmlDocument))).ToString();
        }

        private static XElement RemoveAllNamespaces(XElement element)
        {
            // Attributes are grouped by local name keeping the first, so a:id and b:id on one
            // element become a single id instead of a duplicate that XElement would reject; child
            // elements are rebuilt recursively and other nodes are kept as they are.
            return new XElement(element.Name.LocalName,
                element.Attributes()
                    .Where(a => !a.IsNamespaceDeclaration)
                    .GroupBy(a => a.Name.LocalName)
                    .Select(g => new XAttribute(g.Key, g.First().Value)),
                element.Nodes().Select(n => n is XElement ? RemoveAllNamespaces((XElement)n) : n));
        }

        private static XmlDocument CreateDocument(string xml, bool removeNamespaces)
        {
            var document = new XmlDocument { XmlResolver = null, PreserveWhitespace = !removeNamespaces };
            document.LoadXml(removeNamespaces ? RemoveAllNamespaces(xml) : RemoveBOM(xml));
            return document;
        }

        private static string RemoveBOM(string xml)
        {
            return FileHelper.RemoveBOM(xml);
        }

        #endregion
    }
}
