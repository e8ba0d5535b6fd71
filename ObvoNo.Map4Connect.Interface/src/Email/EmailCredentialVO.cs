namespace ObvoNo.Map4Connect.Interface.ValueObject.Email
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The email credential vo.
    /// </summary>
    [XmlRoot("EmailCredentialVO")]
    public class EmailCredentialVO
    {
        #region Public Fields

        /// <summary>
        /// The SmtpServer.
        /// </summary>
        [XmlElement("SmtpServer")]
        public string SmtpServer;

        /// <summary>
        /// The IsUseSsl.
        /// </summary>
        [XmlElement("IsUseSsl")]
        public bool IsUseSsl;

        /// <summary>
        /// The Account.
        /// </summary>
        [XmlElement("Account")]
        public string Account;

        /// <summary>
        /// The Password.
        /// </summary>
        [XmlElement("Password")]
        public string Password;

        /// <summary>
        /// The EncrypedType.
        /// </summary>
        [XmlElement("EncrypedType")]
        public EncrypedTypeEnum EncrypedType;

        /// <summary>
        /// The DisplayName.
        /// </summary>
        [XmlElement("DisplayName")]
        public string DisplayName;

        /// <summary>
        /// The Port.
        /// </summary>
        [XmlElement("Port")]
        public int Port;

        /// <summary>
        /// The Timeout.
        /// </summary>
        [XmlElement("Timeout")]
        public int Timeout;

        /// <summary>
        /// The Addresses.
        /// </summary>
        [XmlElement("Addresses")]
        public AddressEmailVO Addresses;

        /// <summary>
        /// The Subject.
        /// </summary>
        [XmlElement("Subject")]
        public string Subject;

        /// <summary>
        /// The Content.
        /// </summary>
        [XmlElement("Content")]
        public string Content;

        /// <summary>
        /// The AttachmentEmail.
        /// </summary>
        [XmlArray("Attachments")]
        [XmlArrayItem("Attachment")]
        public List<AttachmentEmailVO> Attachments;

        /// <summary>
        /// The IsBodyHtml.
        /// </summary>
        [XmlElement("IsBodyHtml")]
        public bool IsBodyHtml;

        /// <summary>
        /// The SelectedComboIndex.
        /// </summary>
        [XmlElement("SelectedComboIndex")]
        public int SelectedComboIndex;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailCredentialVO"/> class.
        /// </summary>
        public EmailCredentialVO()
        {
            // Only Addresses is created here. Attachments stays null until it is assigned or
            // deserialized, so code that reads it must check for null.
            this.Addresses = new AddressEmailVO();
        }

        #endregion
    }
}
