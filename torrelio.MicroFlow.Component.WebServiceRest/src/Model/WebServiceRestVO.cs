/*
 * Describes how a REST web service call is configured, as a set of types that XmlSerializer can
 * read and write: endpoint URLs, HTTP method, request body format, proxy settings, a timeout text
 * and a certificate name. WebServiceRestVO is the root and holds a ProxyVO and the two enums.
 */
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.WebServiceRest.Model
{
    /// <summary>
    /// With no name given, the root element takes the class name.
    /// </summary>
    [XmlRootAttribute]
    public class WebServiceRestVO
    {
        [XmlElementAttribute]
        public string Url { get; set; }

        [XmlElementAttribute]
        public string UrlConsulta { get; set; }

        [XmlElementAttribute]
        public string MethodName { get; set; }

        [XmlElementAttribute]
        public MethodEnum MethodType { get; set; }

        [XmlElementAttribute]
        public DataFormatEnum RequestFormat { get; set; }

        /// <summary>
        /// Nothing here ties this flag to Proxy, so each is serialized on its own.
        /// </summary>
        [XmlElementAttribute]
        public bool UseProxy { get; set; }

        [XmlElementAttribute]
        public ProxyVO Proxy { get; set; }

        /// <summary>
        /// Kept as text; nothing here parses or checks it.
        /// </summary>
        [XmlElementAttribute]
        public string TimeSpan { get; set; }

        [XmlElementAttribute]
        public string CertificateName { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build instances.
        /// </summary>
        public WebServiceRestVO() { }
    }

    /// <summary>
    /// Uses public fields rather than properties, which XmlSerializer handles the same way.
    /// </summary>
    public class ProxyVO
    {
        [XmlElementAttribute]
        public string Url;

        [XmlElementAttribute]
        public string User;

        [XmlElementAttribute]
        public string Password;

        public ProxyVO() { }
    }

    public enum DataFormatEnum
    {
        /// <summary>
        /// XmlEnum sets the XML text, so Json is written and read as JSON.
        /// </summary>
        [XmlEnum(Name = "JSON")]
        Json,

        [XmlEnum(Name = "XML")]
        Xml,

        [XmlEnum(Name = "NONE")]
        None
    }

    public enum MethodEnum
    {
        [XmlEnum(Name = "GET")]
        Get,

        [XmlEnum(Name = "POST")]
        Post,

        [XmlEnum(Name = "PUT")]
        Put,

        [XmlEnum(Name = "DELETE")]
        Delete,

        [XmlEnum(Name = "HEAD")]
        Head,

        [XmlEnum(Name = "OPTIONS")]
        Options,

        [XmlEnum(Name = "PATCH")]
        Patch,

        [XmlEnum(Name = "MERGE")]
        Merge,

        [XmlEnum(Name = "COPY")]
        Copy
    }
}
