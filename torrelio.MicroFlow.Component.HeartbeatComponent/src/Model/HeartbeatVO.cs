/*
 * Holds the heartbeat step's XML configuration: which message type to send.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.HeartbeatComponent.Model
{
    [XmlRoot]
    public class HeartbeatVO
    {
        [XmlElement]
        public MessageType MessageType { get; set; }
    }
}
