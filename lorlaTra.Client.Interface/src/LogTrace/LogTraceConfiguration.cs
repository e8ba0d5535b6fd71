/*
 * Holds log trace configuration read from XML: an id, a name, a list of mapper definitions and a
 * regex set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.LogTrace
{
    public class LogTraceConfiguration : ICloneable
    {
        public LogTraceConfiguration()
        {
            MapperInfos = new List<MapperInfo>();
        }
        [XmlAttribute("id")]
        public System.Guid Guid { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("MapperInfo")]
        public List<MapperInfo> MapperInfos { get; set; }

        [XmlElement("RegexInfo")]
        public RegexInfo RegexInfo { get; set; }

        public object Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the MapperInfos list and the
            // RegexInfo object with the original; only Guid is replaced below.
            LogTraceConfiguration _this = (LogTraceConfiguration)MemberwiseClone();

            _this.Guid = System.Guid.NewGuid();

            return _this;
        }
    }
}
