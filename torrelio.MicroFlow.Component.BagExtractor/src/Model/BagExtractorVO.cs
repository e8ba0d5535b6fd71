/*
 * Plain XML-serializable settings holding validation strings and logic rules for bag names and
 * values, an operator condition and a special-character flag.
 */
using System;
using System.Xml.Serialization;
using torrelio.MicroFlow.Operations;

namespace torrelio.MicroFlow.Component.BagExtractor.Model
{
    /// <summary>
    /// Unnamed attributes make XmlSerializer use the class and field names as element names.
    /// </summary>
    [XmlRoot]
    public class BagExtractorVO
    {
        [XmlElement]
        public string BagNameValidation;

        [XmlElement]
        public Operations.Enum.LogicRuleEnum BagNameRule;

        [XmlElement]
        public string BagValueValidation;

        [XmlElement]
        public Operations.Enum.LogicRuleEnum BagValueRule;

        [XmlElement]
        public string OperatorCondition;

        [XmlElement]
        public bool RemoveSpecialCharacter;
    }
}
