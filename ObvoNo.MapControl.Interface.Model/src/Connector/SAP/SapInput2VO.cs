/*
 * Holds SAP inbound settings: encoding, a program id and whether to append it, gateway host and
 * service, a backup directory and a file extension pattern.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.SAP.Child;

namespace ObvoNo.MapControl.Interface.Model.Connector.SAP
{
    public class SapInput2VO
    {
        /// <summary>
        /// These defaults remain when the XML omits the elements; the extension equals
        /// SapConst.ExtensionIDoc but is written here as a literal.
        /// </summary>
        public SapInput2VO()
        {
            IsToAppendSapProgramId = false;
            SapExtensionPattern = ".idoc";
        }
        [XmlElement("Encoding")]
        public string Encoding;

        [XmlElement("IsAppendSAPProgramId")]
        public bool IsToAppendSapProgramId;

        [XmlElement("SAPProgramId")]
        public string SapProgramId;

        [XmlElement("SAPGetwayHost")]
        public string SapGetwayHost;

        [XmlElement("SAPGetwayService")]
        public string SapGetwayService;

        [XmlElement("DirectoryBackUp")]
        public string BackupDirectory;

        [XmlElement("SapExtensionPattern")]
        public string SapExtensionPattern;
    }
}
