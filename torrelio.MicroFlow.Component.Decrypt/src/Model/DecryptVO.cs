/*
 * Defines the XML configuration of the decrypt component: a list of entries, each giving a rule
 * and a key and, for bag parameters, which parameter to read and where to write the result.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.Decrypt.Model
{
    public class DecryptVO
    {
        [XmlElement]
        public List<DecryptInfo> DecryptInfo = new List<DecryptInfo>();

    }

    public class DecryptInfo
    {
        [XmlElement]
        public DecryptRuleEnum Rule;
        [XmlElement]
        public string BagParameterName;
        [XmlElement]
        public bool ReplaceBagParameterValue;
        [XmlElement]
        public string NewBagParameterName;
        [XmlElement]
        public string Key;
    }
    /// <summary>
    /// Config text must use the XmlEnum spellings; an entry with no Rule element keeps the value 0,
    /// which matches neither member.
    /// </summary>
    public enum DecryptRuleEnum
    {
        [XmlEnum("INPUTDOCUMENT")]
        InputDocument = 1,
        [XmlEnum("BAGPARAMETER")]
        BagParameter = 2
    }
}
