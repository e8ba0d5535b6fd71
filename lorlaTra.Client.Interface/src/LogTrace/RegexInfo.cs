/*
 * Holds a list of regular expressions read from XML, each an Expression element with a Guid id
 * attribute and the pattern as its text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.LogTrace
{
    public class RegexInfo : ICloneable
    {
        [XmlArray("Expressions")]
        public List<Expression> Expressions { get; set; }

        public object Clone()
        {
            return (RegexInfo)MemberwiseClone();
        }
    }

    public class Expression
    {
        [XmlAttribute]
        public Guid id { get; set; }
        [XmlText]
        public string value { get; set; }
    }
}
