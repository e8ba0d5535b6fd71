/*
 * Holds mapper output settings from XML: a validation regex, the mapper id and type, and an
 * optional log trace identifier held as a nullable Guid.
 */
using System;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class MapperOutput : ICloneable
    {
        public MapperOutput()
        {
            MapperType = 0;
        }

        [XmlElement("RegexValidate")]
        public string RegexValidate { get; set; }

        [XmlElement("MapperId")]
        public string MapperId { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("LogTraceIdentifier")]
        public Guid? LogTraceidentifier { get; set; }


        public object Clone()
        {
            // Every member is a string or a value type, so this shallow copy shares nothing
            // mutable with the original.
            return (MapperOutput)MemberwiseClone();
        }
    }
}
