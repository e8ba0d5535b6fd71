/*
 * Holds SmartDb output settings under a SmartDbOutputData root: a mapper backup file name, backup
 * credentials, a wrapped list of mappers, and backup and error backup directories.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;
using ObvoNo.MapControl.Interface.Model.Connector.SmartDb.Global;

namespace ObvoNo.MapControl.Interface.Model.Connector.SmartDb.Output
{
    [XmlRoot("SmartDbOutputData")]
    public class SmartDbOutputDataVO
    {
        [XmlElement("FileNameBackupOfMappers")]
        public string FileNameBackupOfMappers;

        [XmlElement("DirectoryOfBackupCredential")]
        public DirectoryCredentialVO DirectoryOfBackupCredential;

        [XmlArray("Mappers")]
        [XmlArrayItem("MapperItem")]
        public List<MapperItemVO> Mappers;

        [XmlElement("BackupDirectory")]
        public string BackupDirectory;

        [XmlElement("ErrorBackupDirectory")]
        public string ErrorBackupDirectory;

        /// <summary>
        /// Only the mapper list is created here; the credential stays null until it is set or read
        /// from XML.
        /// </summary>
        public SmartDbOutputDataVO()
        {
            Mappers = new List<MapperItemVO>();
        }
    }
}
