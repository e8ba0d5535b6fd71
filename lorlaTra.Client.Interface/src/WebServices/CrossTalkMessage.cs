/*
 * Types of the CrossTalk exchange, serialized as XML. A request and a configuration answer share
 * the CrossTalk_Message root and the same header type, so either header can be read with one
 * class. The constructors create the child objects, so the header, and the answer's body, are
 * never null before serializing.
 */
using System;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.WebServices
{
    /// <summary>Codes that say what a CrossTalk request is (e.g. 999/103/1: configuration request).</summary>
    public class PropertiesHeader
    {
        /// <summary>
        /// These three codes appear again in CrossTalkHeader.
        /// </summary>
        public int ProcessCode { get; set; }
        public int MessageType { get; set; }
        public int ExchangePattern { get; set; }
    }

    /// <summary>Request sent to the CrossTalk web service; the header is created with the message.</summary>
    [XmlRoot("CrossTalk_Message")]
    public class CrossTalkMessage
    {
        public CrossTalkMessage()
        {
            CrossTalkHeader = new CrossTalkHeader();
        }

        [XmlElement("CrossTalk_Header")]
        public CrossTalkHeader CrossTalkHeader { get; set; }
    }

    public class CrossTalkHeader
    {
        public string ContentType { get; set; }
        /// <summary>
        /// Serialized by XmlSerializer as an xs:dateTime value.
        /// </summary>
        public DateTime DateTime { get; set; }
        public Guid EnterpriseId { get; set; }
        public int ExchangePattern { get; set; }
        public Guid Guid { get; set; }
        public int MessageType { get; set; }
        public int ProcessCode { get; set; }
        public string Token { get; set; }
        public int ResponseCode { get; set; }
    }

    /// <summary>The web service's answer to a configuration request.</summary>
    [XmlRoot("CrossTalk_Message")]
    public class CrossTalkMessageConfiguration
    {
        public CrossTalkMessageConfiguration()
        {
            CrossTalkHeader = new CrossTalkHeader();
            CrossTalkBody = new CrossTalkBodyConfiguration();
        }

        [XmlElement("CrossTalk_Header")]
        public CrossTalkHeader CrossTalkHeader { get; set; }

        [XmlElement("CrossTalk_Body")]
        public CrossTalkBodyConfiguration CrossTalkBody { get; set; }
    }

    public class CrossTalkBodyConfiguration
    {
        /// <summary>
        /// XmlSerializer reads this from the text true, false, 1 or 0.
        /// </summary>
        public bool IsFoundXml { get; set; }
    }
}
