/*
 * Holds SmartDb input settings under a SmartDbInputData root: a mapper backup file name, backup
 * credentials, backup and error backup directories, and a wrapped list of items, each pairing a
 * directory with its mappers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;
using ObvoNo.MapControl.Interface.Model.Connector.SmartDb.Global;

namespace ObvoNo.MapControl.Interface.Model.Connector.SmartDb.Input
{
    [XmlRoot("SmartDbInputData")]
    public class SmartDbInputDataVO
    {
        [XmlElement("FileNameBackupOfMappers")]
        public string FileNameBackupOfMappers;

        [XmlElement("DirectoryOfBackupCredential")]
        public DirectoryCredentialVO DirectoryOfBackupCredential;

        [XmlElement("BackupDirectory")]
        public string BackupDirectory;

        [XmlElement("ErrorBackupDirectory")]
        public string ErrorBackupDirectory;

        [XmlArray("Itens")]
        [XmlArrayItem("Item")]
        public List<SmartDbInputProcessItemVO> Itens;

        public SmartDbInputDataVO()
        {
            Itens = new List<SmartDbInputProcessItemVO>();
        }
    }

    public class SmartDbInputProcessItemVO
    {
        [XmlElement("DirectoryData")]
        public DirectoryDataVO DirectoryData;

        [XmlArray("Mappers")]
        [XmlArrayItem("MapperItem")]
        public List<MapperItemVO> Mappers;

        /// <summary>
        /// Joins mapper names with "; " and returns an empty string for an empty list. A separator
        /// is added only once result is non-empty, so names "", "A", "B" give "A; B", while "A",
        /// "", "B" give "A; ; B". A null Mappers list throws in the foreach.
        /// </summary>
        public string GetMapperItens()
        {
            var result = string.Empty;

            foreach (var mapperItem in Mappers)
            {
                if (!string.IsNullOrEmpty(result))
                    result = string.Format("{0}; {1}", result, mapperItem.Name);
                else
                    result = mapperItem.Name;
            }

            return result;
        }
    }
}
