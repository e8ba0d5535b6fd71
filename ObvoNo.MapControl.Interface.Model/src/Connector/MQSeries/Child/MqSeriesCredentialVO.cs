/*
 * Holds a list of named MQ connection settings under a CredentialsXml root, wrapped in Credentials
 * with Credential items. Each unit carries queue manager, queue, channel and connection names,
 * priority, batch size, reply queue details and encoding options, each as an XML element of the
 * shown name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child
{
    [XmlRoot("CredentialsXml")]
    public class MqSeriesCredentialVO
    {
        /// <summary>
        /// No constructor creates this list, so it is null on a new instance.
        /// </summary>
        [XmlArray("Credentials")]
        [XmlArrayItem("Credential")]
        public List<MqSeriesUnitCredentialVO> Credentials;
    }

    public class MqSeriesUnitCredentialVO
    {
        [XmlElement("Identifier")]
        public string Identifier;
        [XmlElement("QueueManager")]
        public string QueueManager;
        [XmlElement("QueueName")]
        public string QueueName;
        [XmlElement("ChannelName")]
        public string ChannelName;
        [XmlElement("ConnectionName")]
        public string ConnectionName;
        [XmlElement("Priority")]
        public int Priority;
        [XmlElement("BatchSize")]
        public int BatchSize;
        [XmlElement("MessageContents")]
        public string MessageContents;
        [XmlElement("QueueManagerReply")]
        public string QueueManagerReply;
        [XmlElement("QueueReplyName")]
        public string QueueReplyName;
        [XmlElement("Encoding")]
        public string Encoding;
        [XmlElement("UseDefaultEncoding")]
        public bool UseDefaultEncoding;
        [XmlElement("MessageCodedCharSet")]
        public string MessageCodedCharSet;
        [XmlElement("MessageEncoding")]
        public string MessageEncoding;

        /// <summary>
        /// XmlSerializer runs this constructor before reading elements, so an entry whose XML omits
        /// Priority, BatchSize or the reply fields keeps 1, 10 and empty strings instead of 0 and
        /// null.
        /// </summary>
        public MqSeriesUnitCredentialVO()
        {
            Priority = 1;
            BatchSize = 10;
            QueueManagerReply = string.Empty;
            QueueReplyName = string.Empty;
        }
    }
}
