/*
 * Holds mapper settings read from XML: an id, whether to log with start and end messages, and a
 * list of named XPath entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Mapper
{
    public class MapperInformation
    {
        public MapperInformation()
        {
            IsLog = false;
            XPathList = new List<XPathInfo>();
        }

        [XmlElement("Id")]
        public string Id { get; set; }

        [XmlElement("IsLog")]
        public bool IsLog { get; set; }

        [XmlElement("MessageStart")]
        public string MessageLogStart { get; set; }

        [XmlElement("MessageEnd")]
        public string MessageLogEnd { get; set; }

        [XmlArray("XPathList")]
        [XmlArrayItem("XPathInfo")]
        public List<XPathInfo> XPathList { get; set; }
    }

    public class XPathInfo
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The XML element is named XPath while the property is XPtah, so code uses XPtah and the
        /// configuration file uses XPath.
        /// </summary>
        [XmlElement("XPath")]
        public string XPtah { get; set; }
    }
}
