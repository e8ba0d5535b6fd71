/*
 * XmlSerializer shapes for the component's configuration: a root EmailSenderVO holding the mail
 * title and body, the sender and receiver credentials, and the SMTP server settings.
 */
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.EmailSender.Model
{
    /// <summary>
    /// With no name given, the root element is &lt;EmailSenderVO&gt;; an absent child element
    /// leaves its property null, or zero and false for the Server numbers and flag.
    /// </summary>
    [XmlRoot]
    public class EmailSenderVO
    {
        [XmlElement("Title")]
        public string Title { get; set; }

        [XmlElement("SenderCredentials")]
        public Credentials SenderCredentials { get; set; }

        [XmlElement("Server")]
        public Server Server { get; set; }

        [XmlElement("ReceiberCredentials")]
        public Credentials ReceiberCredentials { get; set; }

        [XmlElement("Body")]
        public String Body { get; set; }
    }

    public class Credentials
    {
        [XmlElement("User")]
        public String User { get; set; }

        [XmlElement("Password")]
        public String Password { get; set; }
    }

    public class Server
    {
        [XmlElement("EmailServer")]
        public String EmailServer { get; set; }

        [XmlElement("TimeOut")]
        public int TimeOut { get; set; }

        [XmlElement("EnableSsl")]
        public bool EnableSsl { get; set; }

        [XmlElement("Port")]
        public int Port { get; set; }
    }
}
