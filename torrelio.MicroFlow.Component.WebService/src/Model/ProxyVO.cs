/*
 * Holds proxy address and optional credentials, serialized as Url, User and Password XML elements.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.WebService.Model
{
    public class ProxyVO
    {
        [XmlElement("Url")]
        public string Url;

        [XmlElement("User")]
        public string User;

        [XmlElement("Password")]
        public string Password;
    }
}
