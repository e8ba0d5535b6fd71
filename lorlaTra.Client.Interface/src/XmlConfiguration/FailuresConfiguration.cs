using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>Retry settings of a connector; empty or zero values take the callers' defaults.</summary>
    public class FailuresConfiguration
    {
        [XmlElement("AttemptsNumber")]
        public string AttemptsNumber { get; set; }

        [XmlElement("TimeBetweenAttemps")]
        public string TimeBetweenAttemps { get; set; }

        [XmlElement("TimeBetweenLogs")]
        public string TimeBetweenLogs { get; set; }
    }

    /// <summary>Conf/ConfigStartService.xml: the ICustomImplementation run before the connector starts.</summary>
    [XmlRoot("ConfigStartService")]
    public class ConfigStartServiceVO
    {
        [XmlElement("AssemblyName")]
        public string AssemblyName { get; set; }
    }

    /// <summary>The tokens a NamePattern may hold; "{xpath" opens "{xpath|expression|}".</summary>
    public class OutputFileNamePattern
    {
        public OutputFileNamePattern()
        {
            PatternsList = new System.Collections.Generic.List<string>
            {
                "{originalName}", "{date}", "{year}", "{month}", "{day}", "{time}", "{guid}", "{extension}", "{xpath"
            };
        }

        public System.Collections.Generic.List<string> PatternsList { get; set; }
    }
}
