using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class AssemblyInfo
    {
        public AssemblyInfo()
        {
            UseSpring = true;
            MapperType = default(int);
        }

        [XmlElement("UseSpring")]
        public bool UseSpring { get; set; }

        [XmlElement("SpringName")]
        public string SpringName { get; set; }

        [XmlElement("MethodName")]
        public string MethodName { get; set; }

        [XmlElement("MapperId")]
        public string MapperId { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("NameConfig")]
        public string NameConfig { get; set; }

        [XmlElement("LogTraceIdentifier")]
        public System.Guid LogTraceidentifier { get; set; }
    }
}
