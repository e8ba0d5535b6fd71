using System.IO;
using System.Xml;
using System.Xml.XPath;
using lorlaTra.Client.Core.Util;
using lorlaTra.Mapper.Functions;

namespace torrelio.Map4Connect.Functions.Helpers
{
    /// <summary>
    /// XML reading for the functions: serialization through the client's SerializerHelper, namespace
    /// removal and tag lookups through the mapper functions' GetXPathValue and GetXPathNode.
    /// </summary>
    public static class XmlHelper
    {
        public static T XmlDeserialize<T>(string xml)
        {
            return SerializerHelper.XmlDeserialize<T>(xml);
        }

        public static string XmlSerialize<T>(this T value, bool omitXmlDeclaration, bool indent)
        {
            return SerializerHelper.XmlSerialize(value, omitXmlDeclaration, indent);
        }

        /// <summary>Text of the first node the XPath selects; namespaces are removed when removeNamespace is "true".</summary>
        public static string GetValueByXPathComplete(string xml, string xPath, string removeNamespace)
        {
            if (removeNamespace?.ToLower() == "true")
                xml = new GetXPathValue().RemoveAllNamespaces(xml);

            // Read as text, so the declaration's encoding (utf-16 for a serialized object) does not matter.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            var node = new XPathDocument(XmlReader.Create(new StringReader(xml), settings)).CreateNavigator().SelectSingleNode(xPath);

            return node?.Value ?? string.Empty;
        }

        /// <summary>Inner XML of the first element with that tag name.</summary>
        public static string GetNodeByTag(string xml, string tag, string removeNamespace)
        {
            return new GetXPathNode().GetValueByXPathComplete(xml, tag, removeNamespace ?? string.Empty);
        }

        /// <summary>The document without the first element with that tag name.</summary>
        public static string RemoveNode(string xml, string tag, string removeNamespace)
        {
            xml = xml.Replace("<?xml version=\"1.0\"?>", "");
            if (removeNamespace == "true")
                xml = GetXPathNode.RemoveAllNamespaces(xml);

            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xml);
            var node = document.GetElementsByTagName(tag)[0];
            node?.ParentNode.RemoveChild(node);

            return document.OuterXml;
        }
    }
}
