/*
 * Component settings deserialized from the component's XML data, with element names matching the
 * sample in Process.GetComponentSample; Process reads them to connect to the mail server, limit
 * the message count and filter attachments.
 */
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.EmailReader.Model
{
    public class EmailReaderVO
    {
        /// <summary>
        /// Regular expression tested case-insensitively against each attachment's extension, e.g.
        /// .pdf|.xml.
        /// </summary>
        [XmlElement("SearchPattern")]
        public string SearchPattern;

        [XmlElement("MaxNumberEmails")]
        public int MaxNumberEmails;
        
        [XmlElement("Encoding")]
        public string Encoding;

        [XmlElement("Credentials")]
        public Credentials Credentials;

        [XmlElement("Server")]
        public Server Server;

        [XmlElement("SaveEMLContent")]
        public Boolean SaveEMLContent;
    }

    public class Credentials
    {
        [XmlElement("User")]
        public string User;

        [XmlElement("Password")]
        public string Password;
    }

    public class Server
    {
        [XmlElement("EmailServer")]
        public string EmailServer;

        /// <summary>
        /// Cast to the EAGetMail ServerAuthType enum; Protocol is likewise cast to ServerProtocol.
        /// </summary>
        [XmlElement("Authentication")]
        public int Authentication;

        [XmlElement("EnableSsl")]
        public bool EnableSsl;

        [XmlElement("Protocol")]
        public int Protocol;

        [XmlElement("Port")]
        public int Port;
    }
}
