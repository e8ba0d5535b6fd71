/*
 * One read e-mail as filled by Process.ReadEmails and serialized to XML, one output document per
 * message.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.EmailReader.Model
{
    public class EmailInfo
    {
        [XmlElement]
        public string Sender { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlElement]
        public string Body { get; set; }

        /// <summary>
        /// Base64 of the raw message, set only when SaveEMLContent is true, else null.
        /// </summary>
        [XmlElement]
        public string EMLContent { get; set; }

        [XmlArrayItem("Attachment")]
        [XmlArray("Attachments")]
        public List<EmailReaderAttachment> Attachments { get; set; }
    }
}
