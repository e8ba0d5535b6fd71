/*
 * Holds the split settings read from XML: the XPath to match, and the navigator property whose
 * value becomes each piece.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.XpathSplit.Model
{
    [XmlRoot]
    public class XpathSplitVO
    {
        [XmlElement]
        public string XPath { get; set;}
        [XmlElement]
        public string XmlProperty { get; set; }
    }
}
