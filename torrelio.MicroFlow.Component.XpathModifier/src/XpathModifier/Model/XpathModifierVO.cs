/*
 * Shapes the XML configuration a modifier step reads: a root holding a list of rules, each with a
 * target XPath, a rule kind, a value and a namespace flag.
 */
using torrelio.MicroFlow.Component.XPathValidator.Model;

using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.XpathModifier.Model
{
    [XmlRoot()]
    public class XpathModifierVO
    {
        [XmlElement()] public List<XpathModifierInfo> XpathModifierInfo = new List<XpathModifierInfo>();
        public XpathModifierVO() { }
    }

    public class XpathModifierInfo
    {
        [XmlElement()] public string Xpath { get; set; }
        [XmlElement()] public RuleEnum Rule { get; set; }
        [XmlElement()] public string Value { get; set; }
        /// <summary>
        /// Stays true when the element is absent from the configuration XML.
        /// </summary>
        [XmlElement()] public bool RemoveNamespaces { get; set; } = true;

        public XpathModifierInfo() { }

    }
}
