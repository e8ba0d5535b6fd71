using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Output;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// How routed files pick their outputs: a fixed list of output Guids, an assembly that chooses them,
    /// or mappers whose result lists them.
    /// </summary>
    public class OutputDetailVO
    {
        [XmlElement("GuidList")]
        public GuidList GuidList { get; set; }

        [XmlElement("AssemblyInfo")]
        public AssemblyInfo AssemblyInfo { get; set; }

        [XmlArray("MapperList")]
        [XmlArrayItem("MapperOutput")]
        public List<MapperOutput> MapperList { get; set; }
    }

    public class GuidList
    {
        [XmlElement("Guid")]
        public List<Guid> Guid { get; set; }
    }
}
