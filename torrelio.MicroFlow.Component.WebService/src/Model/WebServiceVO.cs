/*
 * Describes one web service call for XML serialization: endpoint, service and method names,
 * certificate name, security-protocol and proxy switches with a nested ProxyVO, and a time span
 * kept as text, each under its own element.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.WebService.Model
{
    public class WebServiceVO
    {
        [XmlElement("Url")]
        public string Url;

        [XmlElement("ServiceName")]
        public string ServiceName;

        [XmlElement("MethodName")]
        public string MethodName;

        [XmlElement("CertificateName")]
        public string CertificateName { get; set; }

        [XmlElement("UseSecurityProtocol")]
        public bool UseSecurityProtocol { get; set; }

        [XmlElement("UseProxy")]
        public bool UseProxy { get; set; }

        [XmlElement("Proxy")]
        public ProxyVO Proxy { get; set; }

        [XmlElement("TimeSpan")]
        public string TimeSpan { get; set; }
    }
}
