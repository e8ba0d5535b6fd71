/*
 * Bundles what is needed to send one email as a single XML root element: SMTP server, port, SSL
 * flag, account, password, display name, timeout, recipients, subject, body and attachments.
 * Recipients sit in a nested AddressEmailVO, and attachment content is Base64 text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Email
{
    [XmlRoot(nameof(EmailCredentialVO))]
    public class EmailCredentialVO
    {
        [XmlElement("SmtpServer")]
        public string SmtpServer;
        [XmlElement("IsUseSsl")]
        public bool IsUseSsl;
        [XmlElement("Account")]
        public string Account;
        [XmlElement("Password")]
        public string Password;
        [XmlElement("DisplayName")]
        public string DisplayName;
        [XmlElement("Port")]
        public int Port;
        [XmlElement("Timeout")]
        public int Timeout;
        [XmlElement("EncrypedType")]
        public EncrypedTypeEnum EncrypedType;
        [XmlElement("Addresses")]
        public AddressEmailVO Addresses;
        [XmlElement("Subject")]
        public string Subject;
        [XmlElement("Content")]
        public string Content;
        [XmlArray("Attachments")]
        [XmlArrayItem("Attachment")]
        public List<AttachmentEmailVO> Attachments;
        [XmlElement("IsBodyHtml")]
        public bool IsBodyHtml;
        [XmlElement("SelectedComboIndex")]
        public int SelectedComboIndex;

        /// <summary>
        /// Only Addresses is created here; Attachments stays null on a new instance until it is
        /// assigned.
        /// </summary>
        public EmailCredentialVO() =>
            Addresses = new AddressEmailVO();
    }
}
