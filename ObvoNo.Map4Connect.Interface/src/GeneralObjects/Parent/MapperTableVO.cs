/*
 * Stores a mapper record: its guid, its package guid, the guids of its input and target layouts, a
 * string content, project, checkout user, last update and the IsXPathMapper flag. IsCheckoutItem
 * is XmlIgnore and lives only in memory.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public class MapperTableVO
    {
        [XmlElement("Id")]
        public int Id;

        [XmlElement("MapperGuid")]
        public string MapperGuid;

        [XmlElement("PackageGuid")]
        public string PackageGuid;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("InputLayoutGuid")]
        public string InputLayoutGuid;

        [XmlElement("TargetLayoutGuid")]
        public string TargetLayoutGuid;

        [XmlElement("ValueContent")]
        public string ValueContent;

        [XmlElement("ProjectId")]
        public long ProjectId;

        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        [XmlElement("UserIdCheckout")]
        public long UserIdCheckout;

        [XmlElement("IsXPathMapper")]
        public bool IsXPathMapper;

        [XmlIgnore]
        public bool IsCheckoutItem;
    }
}
