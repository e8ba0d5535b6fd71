/*
 * One XML-bound validation setting: the XPath to read, the comparison rule, and the value to
 * compare against.
 */
using torrelio.MicroFlow.Operations.Enum;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.XPathValidator.Model
{
    [XmlRoot]
    public class XPathValidatorVO
    {
        [XmlElement]
        public string XPath { get; set; }

        [XmlElement]
        public LogicRuleEnum Rule { get; set; }

        [XmlElement]
        public string Value { get; set; }
    }
}
