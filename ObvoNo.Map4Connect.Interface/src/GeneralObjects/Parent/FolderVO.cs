/*
 * Stores a folder record that XmlSerializer writes under element names equal to the field names;
 * ExternalGuid is XmlIgnore and so is never read from or written to XML.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public class FolderVO
    {
        [XmlElement("Id")]
        public int Id;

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
