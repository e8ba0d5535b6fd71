/*
 * Configuration for the e-mail receiving component, read by XmlHelper.XmlDeserialize from XML
 * whose element names match each field. It holds an attachment filter, a message limit, the login
 * credentials and the server connection settings.
 */
#region Usings

using System.Xml.Serialization;

#endregion

namespace torrelio.MicroFlow.Component.EmailReceiver.Model
{
    [XmlRoot]
    public class EmailReceiverVO
    {
        #region Fields

        /// <summary>
        /// Matched as a case-insensitive regex against each attachment's extension, so ".pdf|.xml"
        /// keeps both.
        /// </summary>
        [XmlElement("SearchPattern")]
        public string SearchPattern;

        /// <summary>
        /// The read loop stops once this count is reached; zero or less still reads one message.
        /// </summary>
        [XmlElement("MaxNumberEmails")]
        public int MaxNumberEmails;

        [XmlElement("Encoding")]
        public string Encoding;

        [XmlElement("Credentials")]
        public Credentials Credentials;

        [XmlElement("Server")]
        public Server Server;

        #endregion
    }

    public class Credentials
    {
        #region Fields

        [XmlElement("User")]
        public string User;

        [XmlElement("Password")]
        public string Password;

        #endregion
    }

    public class Server
    {
        #region Fields

        [XmlElement("EmailServer")]
        public string EmailServer;

        /// <summary>
        /// Cast directly to the mail library's authentication-type enum, so the value must be valid
        /// for that enum.
        /// </summary>
        [XmlElement("Authentication")]
        public int Authentication;

        [XmlElement("EnableSsl")]
        public bool EnableSsl;

        [XmlElement("Protocol")]
        public int Protocol;

        [XmlElement("Port")]
        public int Port;

        #endregion
    }
}
