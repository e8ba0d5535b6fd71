/*
 * Holds the XML-deserialized component settings: a Content template plus an ordered list of
 * fields, each pairing a parameter type with its rule text.
 */
using torrelio.MicroFlow.Model.Components;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.StringFormat.Model
{
    [XmlRoot]
    public class StringFormatVO
    {
        [XmlElement]
        public string Content;
        [XmlArray]
        public List<Field> FormatParams = new List<Field>();
    }
    public class Field
    {
        [XmlElement]
        public ParamTypeEnum ParamType;
        [XmlElement]
        public string ParamRule;
    }
}
