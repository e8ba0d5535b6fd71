/*
 * Holds file-removal settings under a FileRemoverData root: directories wrapped in
 * DirectoriesData, and a day count stored as a long.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

namespace ObvoNo.MapControl.Interface.Model.Connector.FileRemover
{
    [XmlRoot("FileRemoverData")]
    public class FileRemoverDataVO
    {
        [XmlArray("DirectoriesData")]
        [XmlArrayItem("DirectoryData")]
        public List<DirectoryDataVO> DirectoriesData;

        /// <summary>
        /// Stays 0 when its element is absent from the XML.
        /// </summary>
        [XmlElement("DifferenceNumberOfDays")]
        public long DifferenceNumberOfDays;


        public FileRemoverDataVO()
        {
            DirectoriesData = new List<DirectoryDataVO>();
        }
    }
}
