/*
 * Holds SAP outbound settings: a directory, a mapper id, an XSLT name, left and right line
 * padding, and the name of an output configuration file.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

namespace ObvoNo.MapControl.Interface.Model.Connector.SAP
{
    public class SapOutputVO
    {
        [XmlElement("DirectoryInformation")]
        public DirectoryDataVO DirectoryData;

        [XmlElement("MapperId")]
        public string MapperIdentifier;

        [XmlElement("XSLTName")]
        public string XsltName;

        [XmlElement("LinePadLeft")]
        public int LinePadLeft;

        [XmlElement("LinePadRight")]
        public int LinePadRight;

        //Name with extension
        [XmlElement("SapOutPutConfigFileName")]
        public string SapOutPutConfigFileName;


        /// <summary>
        /// The file name defaults to SapOutConfig.xml when the XML gives none, while both padding
        /// values default to 0.
        /// </summary>
        public SapOutputVO()
        {
            SapOutPutConfigFileName = "SapOutConfig.xml";
        }
    }
}
