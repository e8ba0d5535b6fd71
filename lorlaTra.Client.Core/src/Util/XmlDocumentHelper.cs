using System;
using System.Xml;
using System.IO;

namespace lorlaTra.Client.Core.Util
{
    public class XmlDocumentHelper
    {
        private XmlDocument _xmlDocument;

        /// <summary>
        /// Methods that use _xmlDocument throw or return their fallback until it is loaded;
        /// ExecuteXMLReader also needs it set, because it calls LoadXml on the existing instance.
        /// </summary>
        public XmlDocumentHelper()
        {

        }

        /// <summary>
        /// Loads the xml content into the document.
        /// </summary>
        /// <param name="xml">Xml Content Doc</param>
        public XmlDocumentHelper(string xml)
        {
            _xmlDocument = new XmlDocument { XmlResolver = null };
            _xmlDocument.LoadXml(xml);
        }

        /// <summary>
        /// Returns the _xmlDocument full content
        /// </summary>
        /// <returns>Xml content from _xmlDocument</returns>
        public string GetInnerXml()
        {
            return _xmlDocument.InnerXml;
        }

        /// <summary>
        /// Gets specific attribute value from a specific XmlNode
        /// </summary>
        /// <param name="pathTag">Path tag of XmlNode</param>
        /// <param name="attributeName">Attribute name with value wanted</param>
        /// <returns>Attribute value for specific attribute name in the XmlNode</returns>
        public string GetAttributeValue(string pathTag, string attributeName)
        {
            string attributeValue = string.Empty;

            try
            {
                XmlNode xmlNode = GetNode(pathTag);

                if (xmlNode != null)
                {
                    XmlAttribute xmlAttribute = GetAttribute(xmlNode, attributeName);

                    if (xmlAttribute != null)
                        attributeValue = xmlAttribute.Value;
                }
            }
            catch
            {
                //Do nothing
            }

            return attributeValue;
        }
        /// <summary>
        /// Returns a XmlNode from a pathTag
        /// pathTag = pedido/precos/produto/preco
        /// descendant::pedido/precos/produto/preco
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs.</param>
        /// <returns>The location of the node or the first node if there are multiple matches.</returns>
        public XmlNode GetNode(string pathTag)
        {
            // The path is relative to the document node, so "a/b" matches a and b at any depth.
            // The first match in document order wins.
            string xpathFind = string.Format("descendant::{0}", pathTag);
            XmlNode xmlNode = _xmlDocument.SelectSingleNode(xpathFind);
            return xmlNode;
        }

        /// <summary>
        /// Returns Attribute Of a Node.
        /// </summary>
        /// <param name="node">The XML Node wanted</param>
        /// <param name="attributeName">The Attribute name wanted</param>
        /// <returns>Attribute content</returns>
        private XmlAttribute GetAttribute(XmlNode node, string attributeName)
        {
            XmlAttribute xmlAttribute = node.Attributes[attributeName];
            return xmlAttribute;
        }

        /// <summary>
        /// Returns a XmlNode content based on pathTag and it wraps with the groupTag if it is necessary.
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs.</param>
        /// <param name="groupTag">Tag used to group the Xml content.</param>
        /// <returns>A XmlNode content from pathTag, if it does not find, it returns string empty.</returns>
        public string GetTag(string pathTag, string groupTag)
        {
            string tagContent = string.Empty;

            try
            {
                XmlNode xmlNode = GetNode(pathTag);
                if (xmlNode != null && groupTag != "")
                    tagContent = string.Format("<{0}>{1}</{0}>", groupTag, xmlNode.InnerXml);
                else if (xmlNode != null && groupTag == "")
                    tagContent = xmlNode.InnerXml;
            }
            catch
            {
                //Do nothing
            }

            return tagContent;
        }

        /// <summary>
        /// Check if tag exists.
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs.</param>
        /// <returns>True if the tag exists in tag path, otherwise, it returns false</returns>
        public bool GetTagExists(string pathTag)
        {
            try
            {
                XmlNode xmlNode = GetNode(pathTag);

                // True only if the node has children, a non-empty Value, or at least one
                // attribute. For elements Value is null, so an empty element with no attributes
                // counts as missing.
                if (xmlNode != null && !(!xmlNode.HasChildNodes && string.IsNullOrEmpty(xmlNode.Value) && xmlNode.Attributes.Count <=0))
                    return true;
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Get the inner content from a pathTag
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs.</param>
        /// <returns>The value of the _xmlDocument's tag</returns>
        public string GetTagValue(string pathTag)
        {
            try
            {
                XmlNode xmlNode = GetNode(pathTag);
                if (xmlNode != null) return (xmlNode.InnerText);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a node name based on pathTag.
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs</param>
        /// <returns>Node name</returns>
        public string GetTagName(string pathTag)
        {
            try
            {
                XmlNode xmlNode = GetNode(pathTag);
                if (xmlNode != null) return (xmlNode.Name);
            }
            catch
            {
                
            }

            return null;
            
        }

        
        /// <summary>
        /// Returns the total number of nodes for a certain pathTag
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs</param>
        /// <returns>Nodes amount</returns>
        public int GetNodeCount(string pathTag)
        {
            try
            {
                if (_xmlDocument.DocumentElement != null)
                {
                    XmlNodeList nodes = _xmlDocument.DocumentElement.SelectNodes(pathTag);
                    if (nodes != null)
                    {
                        int nodeCount = nodes.Count;
                        return nodeCount;
                    }
                }
            }
            catch
            {
            }

            return 0;
            
        }

        /// <summary>
        /// Receives a validated XML and a tag that is going to repeat the Xml context.
        /// </summary>
        /// <param name="validXML">Validated XML</param>
        /// <param name="tagRepeat">Tag repeat</param>
        /// <param name="tagGroup">Tag used to group the content of each node</param>
        /// <returns>XmlNodeList of desired node</returns>
        public XmlNodeList ExecuteXMLReader(string validXML, string tagRepeat, string tagGroup)
        {
            string xpath = String.Empty;
            XmlNodeList totalElements = null;

            try
            {
                if (!String.IsNullOrEmpty(validXML))
                {
                    _xmlDocument.LoadXml(validXML);
                    xpath = string.Format("descendant::{0}", tagRepeat);
                    totalElements = _xmlDocument.SelectNodes(xpath);
                }

                // If validXML is empty, totalElements is null, the loop throws, and the catch
                // returns null.
                if (!string.IsNullOrEmpty(tagGroup))
                {
                    foreach (XmlNode child in totalElements)
                    {
                        // Each matched node's content is wrapped in place, which also changes
                        // _xmlDocument.
                        child.InnerXml = string.Format("<{0}>{1}</{0}>", tagGroup, child.InnerXml);
                    }
                }
            }
            catch
            {
            }

            return totalElements;
        }

        public XmlNodeList ExecuteXMLReaderNonTagGroup(string validXML, string tagRepeat, string tagGroup)
        {
            string xpath = String.Empty;
            XmlNodeList totalElements = null;

            try
            {
                if (!String.IsNullOrEmpty(validXML))
                {
                    _xmlDocument.LoadXml(validXML);
                    xpath = string.Format("descendant::{0}", tagRepeat);
                    totalElements = _xmlDocument.SelectNodes(xpath);
                }

                if (!string.IsNullOrEmpty(tagGroup))
                {
                    // Only the first node is examined: it is wrapped, or the whole result becomes
                    // null when its content is empty. Later nodes stay unwrapped.
                    foreach (XmlNode child in totalElements)
                    {
                        if (child.InnerXml != string.Empty)
                            child.InnerXml = string.Format("<{0}>{1}</{0}>", tagGroup, child.InnerXml);
                        else
                            totalElements = null;
                        break;
                    }
                }
            } 
            catch
            {
            }

            return totalElements;
        }

        /// <summary>
        /// Convert a specific XmlNode that contais numeric char as content to a integer value.
        /// </summary>
        /// <param name="pathTag">Tag path separated by slashs</param>
        /// <returns>Specific XmlNode content in int</returns>
        public int ConvertValueToInteger(string pathTag)
        {
            string value = string.Empty;
            int result = 0;

            try
            {
                value = GetTagValue(pathTag);

                if (!string.IsNullOrEmpty(value))
                    result = int.Parse(value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Não foi possível converter a tag \"{0}\" com o valor \"{1}\" para um valor inteiro. Mensagem: {2}", pathTag, value, e));
            }

            return result;
        }

        /// <summary>
        /// Updates the value ​​of a tag and returns the updated xml content
        /// </summary>
        /// <param name="tagName">Tag name wanted</param>
        /// <param name="newValue">New value of the tag name wanted</param>
        /// <returns>Updated xml content</returns>
        public string UpdateTagValue(string tagName, string newValue)
        {
            string xpath = string.Empty;

            try
            {
                xpath = "descendant::" + tagName;
                var xmlNode = _xmlDocument.DocumentElement.SelectSingleNode(xpath);

                // newValue is parsed as markup, so it must be well-formed. If parsing fails or the
                // tag is missing, the document is returned unchanged.
                xmlNode.InnerXml = newValue;
            }

            catch
            {
                //Do nothing
            }

            return _xmlDocument.InnerXml;
        }

        /// <summary>
        /// Return the root XML element tag name.
        /// </summary>
        /// <param name="content">Xml content to be analyzed</param>
        /// <returns>Tag name of the root element</returns>
        public string GetRootElement(string content)
        {
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(content);
                XmlElement root = doc.DocumentElement;
                var RootName = root.Name;
                return RootName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Remove node from _xmlDocument.
        /// </summary>
        /// <param name="xpathNode">Tag name of the node to remove; the first match is removed</param>
        /// <returns>_xmlDocument Updated</returns>
        public string RemoveNode(string xpathNode)
        {
            try
            {
                // Indexing past the end of the list returns null rather than throwing, so a
                // missing tag gives an empty string. The root element has no element parent and
                // ends in the catch.
                XmlNode xmlNode = _xmlDocument.GetElementsByTagName(xpathNode)[0];
                if (xmlNode == null)
                {
                    return string.Empty;
                }
                xmlNode.ParentNode.RemoveChild(xmlNode);
                return _xmlDocument.OuterXml;
            }
            catch
            {
                return string.Empty;
            }
        }

    }
}
