using System;
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Directory;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// One step an action manager runs: ClassName is the id of the CONNECTORCONTEXT object
    /// (an IConnectorProcessInterface) that does it; InputDirectory and OutputDetail are what it reads
    /// and where its files are routed.
    /// </summary>
    public class TransportAction
    {
        [XmlAttribute("id")]
        public Guid Id { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("ClassName")]
        public string ClassName { get; set; }

        [XmlElement("InRecovering")]
        public bool InRecovering { get; set; }

        [XmlElement("TransportAgentDirectory")]
        public string TransportAgentDirectory { get; set; }

        [XmlElement("InputDirectory")]
        public DirectoryInformationVO InputDirectory { get; set; }

        [XmlElement("OutputDetail")]
        public OutputDetailVO OutputDetail { get; set; }
    }
}
