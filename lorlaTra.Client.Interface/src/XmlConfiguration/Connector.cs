using System.Collections.Generic;
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Base;
using lorlaTra.Client.Interface.Model.LogTrace;
using lorlaTra.Client.Interface.Model.Output;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// A connector's Conf/Config.xml: its action managers, the transport actions they run, the outputs
    /// files are routed to, and its failure settings. Kind names the template folder the agent copies.
    /// </summary>
    [XmlRoot("Connector")]
    public class Connector : EBBase
    {
        public Connector()
        {
            ActionManager = new List<ActionManager>();
            TransportActions = new List<TransportAction>();
            OutputDirectories = new List<OutputDirectory>();
            LogTraceConfigurations = new List<LogTraceConfiguration>();
            ThreadTimerVerifier = 600000;
        }

        [XmlElement("Kind")]
        public string Kind { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("InRecovering")]
        public bool InRecovering { get; set; }

        /// <summary>Map4Connect package (project) used by mappers of type 1.</summary>
        [XmlElement("ServerPackage")]
        public string ServerPackage { get; set; }

        /// <summary>Milliseconds a worker thread may go without a pass.</summary>
        [XmlElement("ThreadTimerVerifier")]
        public int ThreadTimerVerifier { get; set; }

        [XmlElement("FailuresConfiguration")]
        public FailuresConfiguration FailuresConfiguration { get; set; }

        [XmlArray("ActionManagers")]
        [XmlArrayItem("ActionManager")]
        public List<ActionManager> ActionManager { get; set; }

        [XmlArray("TransportActions")]
        [XmlArrayItem("TransportAction")]
        public List<TransportAction> TransportActions { get; set; }

        [XmlArray("OutputDirectories")]
        [XmlArrayItem("OutputDirectory")]
        public List<OutputDirectory> OutputDirectories { get; set; }

        [XmlArray("LogTraceConfigurations")]
        [XmlArrayItem("LogTraceConfiguration")]
        public List<LogTraceConfiguration> LogTraceConfigurations { get; set; }
    }
}
