/*
 * Holds, for XML serialization under a DistributorData root, a wrapped list of entries that each
 * pair a directory description with a mapper GUID kept as a string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

namespace ObvoNo.MapControl.Interface.Model.Connector.Distributor
{
    [XmlRoot("DistributorData")]
    public class DistributorDataVO
    {
        [XmlArray("UniqueDistributors")]
        [XmlArrayItem("UniqueDistributor")]
        public List<UniqueDistributorVO> UniqueDistributors;


        /// <summary>
        /// The list starts empty, so a new instance can be added to without a null check.
        /// </summary>
        public DistributorDataVO()
        {
            UniqueDistributors = new List<UniqueDistributorVO>();
        }
    }

    public class UniqueDistributorVO
    {
        [XmlElement("DirectoryData")]
        public DirectoryDataVO DirectoryData;
        [XmlElement("MapperGuid")]
        public string MapperGuid;
    }
}
