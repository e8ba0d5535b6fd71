using System.Collections.Generic;
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Base;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// The agent's Conf/Config.xml: the connectors it deploys and the CrossTalk web service it asks for
    /// configuration.
    /// </summary>
    [XmlRoot("Agent")]
    public class Agent : EBBase
    {
        public Agent()
        {
            ConnectorList = new List<Connector>();
        }

        [XmlElement("WebServiceURL")]
        public string WebServiceURL { get; set; }

        [XmlElement("MonitorCredentials")]
        public MonitorCredentials MonitorCredentials { get; set; }

        [XmlArray("Connectors")]
        [XmlArrayItem("Connector")]
        public List<Connector> ConnectorList { get; set; }
    }

    public class MonitorCredentials
    {
        /// <summary>Guid text of the enterprise.</summary>
        [XmlElement("EnterpriseId")]
        public string EnterpriseId { get; set; }

        [XmlElement("Token")]
        public string Token { get; set; }
    }
}
