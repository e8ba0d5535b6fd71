/*
 * Stores a package record with the same fields as FolderVO plus a FolderGuid string; ExternalGuid
 * is XmlIgnore and is never serialized.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public class PackageVO
    {
        [XmlElement("Id")]
        public int Id;

        [XmlElement("PackageGuid")]
        public string PackageGuid;

        [XmlElement("FolderGuid")]
        public string FolderGuid;

        [XmlElement("Sequence")]
        public int Sequence;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("ProjectId")]
        public long ProjectId;

        [XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        [XmlIgnore]
        public string ExternalGuid;
    }
}
