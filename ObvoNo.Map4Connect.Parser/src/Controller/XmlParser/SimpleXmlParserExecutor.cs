/*
 * Loads one XML string into a single reusable XmlDocument and answers queries against it,
 * returning matches as ElementNodeVO or AttributeElementNodeVO values that carry a computed XPath,
 * the node name and its outer and inner XML. LoadXml has to run first. It also stores an optional
 * map from GUID keys to XPaths, which the ElementGuid methods use to find a parent or target node.
 * Most queries come in three forms: by an XPath string, by a previously returned ElementNodeVO
 * (mostly through its stored XML handed to SerializerHelper), and by a GUID key. Child results get
 * their XPath joined onto the parent's path through AdjustXPathByParentXPath. Clear, which Dispose
 * also calls once, empties the document and the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.SimpleParser;
using ObvoNo.Map4Connect.Helper.General;

namespace ObvoNo.Map4Connect.Parser.Controller.XmlParser
{
    public class SimpleXmlParserExecutor : IDisposable
    {
        #region Attributes

        /// <summary>
        /// The same document instance is reused for every load and read by every query method;
        /// because the field is readonly, Clear empties it in place instead of replacing it.
        /// </summary>
        private readonly XmlDocument _xmlDocument;
        /// <summary>
        /// Set by LoadXml to report whether the last load ran, and reset by Clear.
        /// </summary>
        private bool _isAlreadyLoaded;
        /// <summary>
        /// Maps GUID keys to XPaths in the loaded document. It is null until a map is passed to
        /// LoadXml and null again after Clear. It holds the caller's dictionary itself, not a copy.
        /// </summary>
        private Dictionary<string, string> _layoutXPaths;
        /// <summary>
        /// Lets Dispose run Clear only on its first call.
        /// </summary>
        private bool _isDisposed;


        #endregion

        #region Public methods

        public SimpleXmlParserExecutor()
        {
            _xmlDocument = new XmlDocument();
        }

        public bool LoadXml(string document, Dictionary<string, string> layoutXPathDictionary = null)
        {
            try
            {
                // When the license check fails, nothing is parsed, the earlier document and map
                // stay in place, and the method returns false.
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // The text passes through XmlHelper.RemoveAllNamespaces before parsing, so
                    // XPaths given to the query methods are evaluated against that result.
                    document = XmlHelper.RemoveAllNamespaces(document);
                    _xmlDocument.LoadXml(document);
                    // Replaces the map, with null when no dictionary is given, which changes how
                    // each ElementGuid method resolves its key.
                    _layoutXPaths = layoutXPathDictionary;
                    _isAlreadyLoaded = true;
                }
                else
                {
                    _isAlreadyLoaded = false;
                }
            }
            catch (Exception)
            {
                // Any parse or helper exception is swallowed, and the caller only sees false.
                _isAlreadyLoaded = false;
            }
            return _isAlreadyLoaded;
        }

        public Dictionary<string, string> GetXPathsFromLayoutElements()
        {
            // Never returns null. With no map loaded, the caller gets a new empty dictionary whose
            // changes are not kept; otherwise the stored map itself is returned.
            return _layoutXPaths ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Finds the first match of xpath, either in the whole document or relative to the first
        /// node parentXPath selects. Returns null when the parent or the match is missing or when
        /// the XPath is invalid, because every exception is swallowed.
        /// </summary>
        public ElementNodeVO GetFirstNodeByXPath(string xpath, string parentXPath = null)
        {
            ElementNodeVO elementNodeVo;

            try
            {
                XmlNode xmlNode = null;
                // The parent is resolved against the whole document first. A relative xpath such
                // as "Item" then searches below that node, while one starting with "/" still
                // starts from the document root.
                if (parentXPath != null)
                {
                    XmlNode tempXmlNode = _xmlDocument.SelectSingleNode(parentXPath);
                    if (tempXmlNode != null)
                    {
                        xmlNode = tempXmlNode.SelectSingleNode(xpath);
                    }
                }
                else
                {
                    xmlNode = _xmlDocument.SelectSingleNode(xpath);
                }
                if (xmlNode != null)
                {
                    // The XPath keeps the query string as given. For example, "Item[2]" under
                    // parent "/Order/Items" becomes "/Order/Items/Item[2]" after adjustment.
                    elementNodeVo = new ElementNodeVO
                    {
                        XPath          = xpath,
                        Name           = xmlNode.Name,
                        CompleteNodeValue = xmlNode.OuterXml,
                        ChildNodeValue    = xmlNode.InnerXml
                    };

                    if (parentXPath != null)
                    {
                        AdjustXPathByParentXPath(parentXPath, elementNodeVo);
                    }

                    return elementNodeVo;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same lookup, but the parent is a previously returned ElementNodeVO. Its
        /// CompleteNodeValue goes to SerializerHelper.XmlDeserialize&lt;XmlNode&gt;, and xpath runs
        /// against the returned node, not against the loaded document.
        /// </summary>
        public ElementNodeVO GetFirstNodeByElementNode(string xpath, ElementNodeVO parentElementNode = null)
        {
            ElementNodeVO elementNodeVo;

            try
            {
                XmlNode xmlNode;
                if (parentElementNode != null)
                {
                    // If deserialization yields null, the SelectSingleNode call throws and the
                    // catch makes the method return null.
                    xmlNode = SerializerHelper.Instance.XmlDeserialize<XmlNode>(parentElementNode.CompleteNodeValue).SelectSingleNode(xpath);
                }
                else
                {
                    xmlNode = _xmlDocument.SelectSingleNode(xpath);
                }
                if (xmlNode != null)
                {
                    elementNodeVo = new ElementNodeVO
                    {
                        XPath             = GetXPathToNode(xmlNode),
                        Name              = xmlNode.Name,
                        CompleteNodeValue = xmlNode.OuterXml,
                        ChildNodeValue    = xmlNode.InnerXml
                    };

                    if (parentElementNode != null)
                    {
                        AdjustXPathByParentXPath(parentElementNode.XPath, elementNodeVo);
                    }

                    return elementNodeVo;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// The parent comes from the GUID map. A GUID that is given but not in the map, or whose
        /// path matches nothing, gives null. Only when no GUID is given or no map is loaded does
        /// xpath run against the whole document.
        /// </summary>
        public ElementNodeVO GetFirstNodeByElementGuid(string xpath, string parentElementGuid = null)
        {
            ElementNodeVO elementNodeVo;

            try
            {
                XmlNode xmlNode = null;
                string parentElementXPath = null;
                if (parentElementGuid != null && _layoutXPaths != null)
                {
                    // The key is checked first so that a missing GUID yields null instead of a
                    // KeyNotFoundException.
                    parentElementXPath = _layoutXPaths.ContainsKey(parentElementGuid) ? _layoutXPaths[parentElementGuid] : null;
                    if (parentElementXPath != null)
                    {
                        XmlNode tempXmlNode = _xmlDocument.SelectSingleNode(parentElementXPath);
                        if (tempXmlNode != null)
                        {
                            xmlNode = tempXmlNode.SelectSingleNode(xpath);
                        }
                    }
                }
                else
                {
                    xmlNode = _xmlDocument.SelectSingleNode(xpath);
                }
                if (xmlNode != null)
                {
                    elementNodeVo = new ElementNodeVO
                    {
                        XPath             = xpath,
                        Name              = xmlNode.Name,
                        CompleteNodeValue = xmlNode.OuterXml,
                        ChildNodeValue    = xmlNode.InnerXml
                    };

                    if (parentElementXPath != null)
                    {
                        AdjustXPathByParentXPath(parentElementXPath, elementNodeVo);
                    }

                    return elementNodeVo;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns every match rather than the first, with the same parent handling as
        /// GetFirstNodeByXPath.
        /// </summary>
        public List<ElementNodeVO> GetNodesByXPath(string xpath, string parentXPath = null)
        {
            List<ElementNodeVO> elementNodesVo = null;

            try
            {
                XmlNodeList xmlNodeList = null;
                if (parentXPath != null)
                {
                    XmlNode tempXmlNode = _xmlDocument.SelectSingleNode(parentXPath);
                    if (tempXmlNode != null)
                    {
                        xmlNodeList = tempXmlNode.SelectNodes(xpath);
                    }
                }
                else
                {
                    xmlNodeList = _xmlDocument.SelectNodes(xpath);
                }
                // SelectNodes gives an empty list, not null, when nothing matches. A null result
                // from this method therefore means the parent lookup failed or an exception was
                // swallowed, which is different from an empty list.
                if (xmlNodeList != null)
                {
                    elementNodesVo = new List<ElementNodeVO>();
                    foreach (XmlNode node in xmlNodeList)
                    {
                        // Every item gets the same XPath, the query text joined to the parent,
                        // with no position index. Three Item matches under "/Order/Items" all
                        // become "/Order/Items/Item".
                        var elementNodeVo = new ElementNodeVO
                        {
                            XPath             = xpath,
                            Name              = node.Name,
                            CompleteNodeValue = node.OuterXml,
                            ChildNodeValue    = node.InnerXml
                        };

                        if (parentXPath != null)
                        {
                            AdjustXPathByParentXPath(parentXPath, elementNodeVo);
                        }

                        elementNodesVo.Add(elementNodeVo);
                    }
                }
            }
            catch (Exception)
            {
            }

            return elementNodesVo;
        }

        /// <summary>
        /// Runs xpath on the node returned for the parent's CompleteNodeValue. Unlike
        /// GetFirstNodeByElementNode, each item keeps the query text as its XPath instead of a path
        /// built from its ancestors.
        /// </summary>
        public List<ElementNodeVO> GetNodesByElementNode(string xpath, ElementNodeVO parentElementNode = null)
        {
            List<ElementNodeVO> elementNodesVo = null;

            try
            {
                XmlNodeList xmlNodeList;
                if (parentElementNode != null)
                {
                    xmlNodeList = SerializerHelper.Instance.XmlDeserialize<XmlNode>(parentElementNode.CompleteNodeValue).SelectNodes(xpath);
                }
                else
                {
                    xmlNodeList = _xmlDocument.SelectNodes(xpath);
                }
                if (xmlNodeList != null)
                {
                    elementNodesVo = new List<ElementNodeVO>();
                    foreach (XmlNode node in xmlNodeList)
                    {
                        var elementNodeVo = new ElementNodeVO
                        {
                            XPath             = xpath,
                            Name              = node.Name,
                            CompleteNodeValue = node.OuterXml,
                            ChildNodeValue    = node.InnerXml
                        };

                        if (parentElementNode != null)
                        {
                            AdjustXPathByParentXPath(parentElementNode.XPath, elementNodeVo);
                        }

                        elementNodesVo.Add(elementNodeVo);
                    }
                }
            }
            catch (Exception)
            {
            }

            return elementNodesVo;
        }

        /// <summary>
        /// The parent is resolved through the GUID map with the same rules as
        /// GetFirstNodeByElementGuid, so an unmapped GUID yields null rather than an empty list.
        /// </summary>
        public List<ElementNodeVO> GetNodesByElementGuid(string xpath, string parentElementGuid = null)
        {
            List<ElementNodeVO> elementNodesVo = null;

            try
            {
                XmlNodeList xmlNodeList = null;
                string parentElementXPath = null;
                if (parentElementGuid != null && _layoutXPaths != null)
                {
                    parentElementXPath = _layoutXPaths.ContainsKey(parentElementGuid) ? _layoutXPaths[parentElementGuid] : null;
                    if (parentElementXPath != null)
                    {
                        XmlNode tempXmlNode = _xmlDocument.SelectSingleNode(parentElementXPath);
                        if (tempXmlNode != null)
                        {
                            xmlNodeList = tempXmlNode.SelectNodes(xpath);
                        }
                    }
                }
                else
                {
                    xmlNodeList = _xmlDocument.SelectNodes(xpath);
                }
                if (xmlNodeList != null)
                {
                    elementNodesVo = new List<ElementNodeVO>();
                    foreach (XmlNode node in xmlNodeList)
                    {
                        var elementNodeVo = new ElementNodeVO
                        {
                            XPath             = xpath,
                            Name              = node.Name,
                            CompleteNodeValue = node.OuterXml,
                            ChildNodeValue    = node.InnerXml
                        };

                        if (parentElementXPath != null)
                        {
                            AdjustXPathByParentXPath(parentElementXPath, elementNodeVo);
                        }

                        elementNodesVo.Add(elementNodeVo);
                    }
                }
            }
            catch (Exception)
            {
            }

            return elementNodesVo;
        }

        /// <summary>
        /// HasChildNodes counts text nodes too, so &lt;a&gt;x&lt;/a&gt; gives true even with no
        /// child elements. There is no try block here: an invalid XPath throws to the caller.
        /// </summary>
        public bool HasChildElementNodesByXPath(string parentXPath)
        {
            var xmlElement = _xmlDocument.SelectSingleNode(parentXPath);
            return xmlElement != null && xmlElement.HasChildNodes;
        }

        /// <summary>
        /// Checks the node SerializerHelper returns for the stored markup, not the loaded document.
        /// A null parentElementNode throws.
        /// </summary>
        public bool HasChildElementNodesByElementNode(ElementNodeVO parentElementNode)
        {
            var xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(parentElementNode.CompleteNodeValue);
            return xmlElement != null && xmlElement.HasChildNodes;
        }

        /// <summary>
        /// Returns false when no map is loaded, the key is unmapped, or its path matches nothing. A
        /// null GUID throws from ContainsKey.
        /// </summary>
        public bool HasChildElementNodesByElementGuid(string parentElementGuid)
        {
            if (_layoutXPaths != null)
            {
                string parentElementXPath = _layoutXPaths.ContainsKey(parentElementGuid) ? _layoutXPaths[parentElementGuid] : null;
                if (parentElementXPath != null)
                {
                    XmlNode innerXmlElement = _xmlDocument.SelectSingleNode(parentElementXPath);
                    if (innerXmlElement != null)
                    {
                        return innerXmlElement.HasChildNodes;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Child nodes include text, whitespace and comment nodes. Each child gets its own name as
        /// a path, which the adjustment below then joins onto
        /// parentXPath.
        /// </summary>
        public List<ElementNodeVO> GetChildNodesByXPath(string parentXPath)
        {
            var xmlElement = _xmlDocument.SelectSingleNode(parentXPath);
            if (xmlElement != null && xmlElement.HasChildNodes)
            {
                var childNodes = new List<ElementNodeVO>();
                // Children with the same name get the same XPath. For example, two Item children
                // of "/Order" both become "/Order/Item".
                foreach (XmlNode node in xmlElement.ChildNodes)
                {
                    var elementNodeVo = new ElementNodeVO
                    {
                        XPath             = node.Name,
                        Name              = node.Name,
                        CompleteNodeValue = node.OuterXml,
                        ChildNodeValue    = node.InnerXml
                    };

                    AdjustXPathByParentXPath(parentXPath, elementNodeVo);

                    childNodes.Add(elementNodeVo);
                }
                return childNodes;
            }

            // Returns null, not an empty list, when the parent is missing or has no child nodes.
            return null;
        }

        /// <summary>
        /// Children are read from the node returned for parentElementNode's markup. Each child's
        /// path comes from its ancestor walk and is then joined onto the parent's XPath, where the
        /// overlap rule drops a repeated parent name.
        /// </summary>
        public List<ElementNodeVO> GetChildNodesByElementNode(ElementNodeVO parentElementNode)
        {
            var xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(parentElementNode.CompleteNodeValue);
            if (xmlElement != null && xmlElement.HasChildNodes)
            {
                var childNodes = new List<ElementNodeVO>();
                foreach (XmlNode node in xmlElement.ChildNodes)
                {
                    var elementNodeVo = new ElementNodeVO
                    {
                        XPath             = GetXPathToNode(node),
                        Name              = node.Name,
                        CompleteNodeValue = node.OuterXml,
                        ChildNodeValue    = node.InnerXml
                    };

                    AdjustXPathByParentXPath(parentElementNode.XPath, elementNodeVo);

                    childNodes.Add(elementNodeVo);
                }
                return childNodes;
            }

            return null;
        }

        /// <summary>
        /// GUID-keyed form of GetChildNodesByXPath. Returns null when no map is loaded, the key is
        /// unmapped, or the node has no child nodes.
        /// </summary>
        public List<ElementNodeVO> GetChildNodesByElementGuid(string parentElementGuid)
        {
            if (_layoutXPaths != null)
            {
                string parentElementXPath = _layoutXPaths.ContainsKey(parentElementGuid) ? _layoutXPaths[parentElementGuid] : null;
                if (parentElementXPath != null)
                {
                    XmlNode xmlElement = _xmlDocument.SelectSingleNode(parentElementXPath);
                    if (xmlElement != null && xmlElement.HasChildNodes)
                    {
                        var childNodes = new List<ElementNodeVO>();
                        foreach (XmlNode node in xmlElement.ChildNodes)
                        {
                            var elementNodeVo = new ElementNodeVO
                            {
                                XPath             = node.Name,
                                Name              = node.Name,
                                CompleteNodeValue = node.OuterXml,
                                ChildNodeValue    = node.InnerXml
                            };

                            AdjustXPathByParentXPath(parentElementXPath, elementNodeVo);

                            childNodes.Add(elementNodeVo);
                        }
                        return childNodes;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// DocumentElement is the root element of the document, so a leading XML declaration or
        /// comment is skipped.
        /// </summary>
        public ElementNodeVO GetRootElementNode()
        {
            var rootElement = _xmlDocument.DocumentElement;
            if (rootElement != null)
            {
                // The XPath is the bare root name, such as "Order", with no leading slash.
                return new ElementNodeVO
                {
                    XPath             = rootElement.Name,
                    Name              = rootElement.Name,
                    CompleteNodeValue = rootElement.OuterXml,
                    ChildNodeValue    = rootElement.InnerXml
                };
            }
            // Returns null when nothing is loaded or after Clear.
            return null;
        }

        /// <summary>
        /// Resolves the GUID straight to its mapped node rather than using it as a parent. The
        /// stored layout path becomes the result's XPath unchanged, with no adjustment. Returns
        /// null for a null GUID, no map, an unmapped key or no match.
        /// </summary>
        public ElementNodeVO GetFirstNodeByDirectElementGuid(string elementGuid)
        {
            try
            {
                XmlNode xmlNode = null;
                if (elementGuid != null && _layoutXPaths != null)
                {
                    string elementXPath = _layoutXPaths.ContainsKey(elementGuid) ? _layoutXPaths[elementGuid] : null;
                    if (elementXPath != null)
                    {
                        xmlNode = _xmlDocument.SelectSingleNode(elementXPath);
                    }
                    if (xmlNode != null)
                    {
                        return new ElementNodeVO
                        {
                            XPath             = elementXPath,
                            Name              = xmlNode.Name,
                            CompleteNodeValue = xmlNode.OuterXml,
                            ChildNodeValue    = xmlNode.InnerXml
                        };
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public bool HasAttributesByXPath(string xpath)
        {
            // Only elements count: if xpath selects a text or attribute node, the cast gives null
            // and the answer is false.
            XmlElement xmlElement = _xmlDocument.SelectSingleNode(xpath) as XmlElement;
            return xmlElement != null && xmlElement.HasAttributes;
        }

        public bool HasAttributesByElementNode(ElementNodeVO elementNode)
        {
            // Reads the node SerializerHelper returns for the stored markup. A null elementNode
            // throws, since there is no try block.
            XmlElement xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(elementNode.CompleteNodeValue) as XmlElement;
            return xmlElement != null && xmlElement.HasAttributes;
        }

        public bool HasAttributesByElementGuid(string elementGuid)
        {
            if (_layoutXPaths != null)
            {
                string elementXPath = _layoutXPaths.ContainsKey(elementGuid) ? _layoutXPaths[elementGuid] : null;
                if (elementXPath != null)
                {
                    XmlElement xmlElement = _xmlDocument.SelectSingleNode(elementXPath) as XmlElement;
                    if (xmlElement != null)
                    {
                        return xmlElement.HasAttributes;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts attributes on the first element xpath selects. Returns 0 for no match or for a
        /// match that is not an element.
        /// </summary>
        public int AttributesCountByXPath(string xpath)
        {
            XmlElement xmlElement = _xmlDocument.SelectSingleNode(xpath) as XmlElement;
            if (xmlElement != null && xmlElement.HasAttributes)
            {
                return xmlElement.Attributes.Count;
            }
            return 0;
        }

        public int AttributesCountByElementNode(ElementNodeVO elementNode)
        {
            XmlElement xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(elementNode.CompleteNodeValue) as XmlElement;
            if (xmlElement != null && xmlElement.HasAttributes)
            {
                return xmlElement.Attributes.Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when no map is loaded, the key is unmapped, or the mapped node is not an
        /// element with attributes.
        /// </summary>
        public int AttributesCountByElementGuid(string elementGuid)
        {
            if (_layoutXPaths != null)
            {
                string elementXPath = _layoutXPaths.ContainsKey(elementGuid) ? _layoutXPaths[elementGuid] : null;
                if (elementXPath != null)
                {
                    XmlElement xmlElement = _xmlDocument.SelectSingleNode(elementXPath) as XmlElement;
                    if (xmlElement != null && xmlElement.HasAttributes)
                    {
                        return xmlElement.Attributes.Count;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// With no parent path, the attributes come from a copy of the root element. When
        /// the document is empty, GetRootElementNode returns null, the copy step throws, and the
        /// catch yields null.
        /// </summary>
        public List<AttributeElementNodeVO> GetAttributesByXPath(string parentXPath = null)
        {
            List<AttributeElementNodeVO> attributes = null;
            try
            {
                XmlAttributeCollection xmlAttributes = null;
                if (parentXPath != null)
                {
                    XmlNode xmlNode = _xmlDocument.SelectSingleNode(parentXPath);
                    if (xmlNode != null)
                    {
                        if (xmlNode is XmlElement xmlElement)
                        {
                            xmlAttributes = xmlElement.Attributes;
                        }
                    }
                }
                else // Get the parent node attributes
                {
                    var xmlElementNode = GetRootElementNode();
                    XmlElement xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(xmlElementNode.CompleteNodeValue) as XmlElement;
                    if (xmlElement != null)
                    {
                        xmlAttributes  = xmlElement.Attributes;
                    }
                }

                if (xmlAttributes != null)
                {
                    attributes = new List<AttributeElementNodeVO>();
                    foreach (XmlNode node in xmlAttributes)
                    {
                        var attribute = new AttributeElementNodeVO
                        {
                            Name  = node.Name,
                            Value = node.Value,
                        };
                        // Attribute paths use a plain slash with no "@". For example, parent
                        // "/Order" and attribute id give "/Order/id", while root attributes get
                        // only their name.
                        attribute.XPath = parentXPath != null ? $"{parentXPath}/{attribute.Name}" : attribute.Name;
                        attributes.Add(attribute);
                    }
                }
            }
            catch (Exception)
            {
            }
            return attributes;
        }

        /// <summary>
        /// With a parent, this form resolves parentElementNode.XPath against the loaded document
        /// instead of using its CompleteNodeValue, so the stored XPath must select a node there.
        /// With no parent, it falls back to the root element's attributes as GetAttributesByXPath
        /// does.
        /// </summary>
        public List<AttributeElementNodeVO> GetAttributesByElementNode(ElementNodeVO parentElementNode = null)
        {
            List<AttributeElementNodeVO> attributes = null;
            try
            {
                XmlAttributeCollection xmlAttributes = null;
                if (parentElementNode != null)
                {
                    var xmlNode = _xmlDocument.SelectSingleNode(parentElementNode.XPath);
                    if (xmlNode != null)
                    {
                        if (xmlNode is XmlElement xmlElement)
                        {
                            xmlAttributes = xmlElement.Attributes;
                        }
                    }
                }
                else // Get the parent node attributes
                {
                    var xmlElementNode = GetRootElementNode();
                    XmlElement xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(xmlElementNode.CompleteNodeValue) as XmlElement;
                    if (xmlElement != null)
                    {
                        xmlAttributes = xmlElement.Attributes;
                    }
                }

                if (xmlAttributes != null)
                {
                    attributes = new List<AttributeElementNodeVO>();
                    foreach (XmlNode node in xmlAttributes)
                    {
                        var attribute = new AttributeElementNodeVO
                        {
                            Name  = node.Name,
                            Value = node.Value,
                        };
                        attribute.XPath = parentElementNode != null ? $"{parentElementNode.XPath}/{attribute.Name}" : attribute.Name;
                        attributes.Add(attribute);
                    }
                }
            }
            catch (Exception)
            {
            }
            return attributes;
        }

        /// <summary>
        /// A null GUID reads the root element's attributes. A GUID that is given but unmapped, or
        /// any GUID when no map is loaded, gives null rather than the root's attributes.
        /// </summary>
        public List<AttributeElementNodeVO> GetAttributesByElementGuid(string parentElementGuid = null)
        {
            List<AttributeElementNodeVO> attributes = null;
            try
            {
                XmlAttributeCollection xmlAttributes = null;
                string parentElementXPath = null;
                if (parentElementGuid != null)
                {
                    if (_layoutXPaths != null)
                    {
                        parentElementXPath = _layoutXPaths.ContainsKey(parentElementGuid) ? _layoutXPaths[parentElementGuid] : null;
                        if (parentElementXPath != null)
                        {
                            var xmlNode = _xmlDocument.SelectSingleNode(parentElementXPath);
                            if (xmlNode != null)
                            {
                                if (xmlNode is XmlElement xmlElement)
                                {
                                    xmlAttributes = xmlElement.Attributes;
                                }
                            }
                        }
                    }
                }
                else // Get the parent node attributes
                {
                    var xmlElementNode = GetRootElementNode();
                    XmlElement xmlElement = SerializerHelper.Instance.XmlDeserialize<XmlNode>(xmlElementNode.CompleteNodeValue) as XmlElement;
                    if (xmlElement != null)
                    {
                        xmlAttributes = xmlElement.Attributes;
                    }
                }

                if (xmlAttributes != null)
                {
                    attributes = new List<AttributeElementNodeVO>();
                    foreach (XmlNode node in xmlAttributes)
                    {
                        var attribute = new AttributeElementNodeVO
                        {
                            Name  = node.Name,
                            Value = node.Value,
                        };
                        attribute.XPath = parentElementXPath != null ? $"{parentElementXPath}/{attribute.Name}" : attribute.Name;
                        attributes.Add(attribute);
                    }
                }
            }
            catch (Exception)
            {
            }
            return attributes;
        }

        /// <summary>
        /// Returns the parser to its unloaded state. Clearing the map also empties the dictionary
        /// the caller passed to LoadXml, since that same instance is stored.
        /// </summary>
        public void Clear()
        {
            try
            {
                // RemoveAll keeps the XmlDocument instance, so the readonly field stays usable for
                // the next LoadXml.
                _xmlDocument.RemoveAll();
                if (_layoutXPaths != null)
                {
                    _layoutXPaths.Clear();
                    _layoutXPaths = null;
                }
                _isAlreadyLoaded = false;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a slash-separated path by recursing up ParentNode and prepending each name,
        /// stopping at the document node or at a node with no parent. For example, Item inside
        /// Items inside Order in a loaded document gives "Order/Items/Item", with no leading slash
        /// and no position indexes. An attribute returns at once as currentXPath plus "/" and its
        /// name.
        /// </summary>
        private string GetXPathToNode(XmlNode node, string currentXPath = "")
        {
            // "#document" is the local name of the XmlDocument node, so reaching it ends the walk
            // without adding a segment.
            if (node.LocalName != "#document")
            {
                if (node.NodeType == XmlNodeType.Attribute)
                {
                    return string.Format("{0}/{1}", currentXPath, node.Name);
                }

                if (string.IsNullOrEmpty(currentXPath))
                {
                    currentXPath = string.Format("{0}", node.Name);
                }
                else
                {
                    currentXPath = $"{node.Name}/{currentXPath}";
                }

                if (node.ParentNode == null)
                {
                    return currentXPath;
                }
                currentXPath = GetXPathToNode(node.ParentNode, currentXPath);
            }
            return currentXPath;
        }


        /// <summary>
        /// Joins a child's XPath onto its parent's. If the parent's last segment equals the child's
        /// first segment, that segment is kept once: parent "/Order/Items" with child "Items/Item"
        /// becomes "/Order/Items/Item". Otherwise the two are joined directly: parent "/Order" with
        /// child "Item" becomes "/Order/Item". A null parent or child XPath throws.
        /// </summary>
        private void AdjustXPathByParentXPath(string parentXPath, ElementNodeVO currentElementNode)
        {
            var parentXPathList = parentXPath.Split('/').ToList();
            var currentXPathList = currentElementNode.XPath.Split('/').ToList();
            // Verifies if last parent index has the same value as current.
            // This is common when the first [RealizouSemDiferidaPorTipoLocal] based on the current xpath /PedidoPEC/Itens/RealizouSemDiferidaPorTipoLocal
            if (parentXPathList[parentXPathList.Count - 1] == currentXPathList[0])
            {
                // We remove this wrong index
                parentXPathList.RemoveAt((parentXPathList.Count - 1));
                // Make a concatenation in a full xpath again
                var concatenated = string.Join("/", parentXPathList);
                // At last, concatenates the result, excluding direct element at the end (parent)
                currentElementNode.XPath = string.Format("{0}/{1}", concatenated, currentElementNode.XPath);  // 'parent-xpath'/'current_xpath'
            }
            else // Use this for normal element xpath adjust
            {
                currentElementNode.XPath = string.Format("{0}/{1}", parentXPath, currentElementNode.XPath);  // 'parent-xpath'/'current_xpath'
            }
        }

        #endregion

        #region Disposable

        /// <summary>
        /// Repeat calls do nothing; only the first call clears the document and the map.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            Clear();
            _isDisposed = true;
        }

        #endregion
    }
}
