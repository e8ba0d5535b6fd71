/*
 * Settings for pulling emails: which attachments match, limits on email count and attachment size,
 * the mail server account, and where discarded items go along with their credentials. The
 * constructor sets RemoveEmailWithoutAttachments to true, so that is its value whenever the XML
 * omits the element.
 */
#region Using

using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Email
{
    public class EmailReceiverVO
    {
        [XmlElement("SearchPatternName")]
        public string SearchPatternName;
        /// <summary>
        /// Nullable, so when the element is absent the limit stays null rather than becoming zero;
        /// this member is also the only property among fields.
        /// </summary>
        [XmlElement("MaximumNumberOfEmails")]
        public int? MaximumNumberOfEmails { get; set; }
        [XmlElement("MaximumSizeOfAttachment")]
        public int? MaximumSizeOfAttachment;
        [XmlElement("EmailServerInformation")]
        public ReceiverEmailServerInformationVO ReceiverEmailServerInformation;
        [XmlElement("RemoveEmailWithoutAttachments")]
        public bool RemoveEmailWithoutAttachments;
        [XmlElement("AttachmentEncodingName")]
        public string AttachmentEncodingName;
        [XmlElement("GarbageDirectory")]
        public string GarbageDirectory;
        /// <summary>
        /// Serialized under the element name Credentials, even though the field is named
        /// GarbageCredential.
        /// </summary>
        [XmlElement("Credentials")]
        public DirectoryCredentialVO GarbageCredential;

        public EmailReceiverVO()
        {
            this.RemoveEmailWithoutAttachments = true;
        }
    }

    public class ReceiverEmailServerInformationVO
    {
        [XmlElement("EmailAccount")]
        public string EmailAccount;
        [XmlElement("Password")]
        public string Password;
        [XmlElement("SmtpServer")]
        public string SmtpServer;
        /// <summary>
        /// Plain integers; this class attaches no meaning to particular values of
        /// AuthenticationType or Protocol.
        /// </summary>
        [XmlElement("AuthenticationType")]
        public int AuthenticationType;
        [XmlElement("IsUseSSL")]
        public bool IsUseSSL;
        [XmlElement("Protocol")]
        public int Protocol;
        [XmlElement("Port")]
        public int Port;
    }
}
