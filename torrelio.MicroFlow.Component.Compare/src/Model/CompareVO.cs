/*
 * XML-deserialized compare settings: the logic rule to apply and the value to compare against.
 */
using torrelio.MicroFlow.Operations.Enum;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.Compare.Model
{
    [XmlRoot]
    public class CompareVO
    {
        [XmlElement]
        public LogicRuleEnum Rule { get; set; }

        [XmlElement]
        public string Value { get; set; }

    }
}
