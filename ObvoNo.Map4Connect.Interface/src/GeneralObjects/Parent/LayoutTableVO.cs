/*
 * Stores a layout record: its guid, name, type, string content, package guid, schema validator
 * path, project, checkout user and last update. IsCheckoutItem is XmlIgnore and lives only in
 * memory.
 */
using System;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public class LayoutTableVO
    {
        [XmlElement("Id")]
        public int Id;

        [XmlElement("LayoutGuid")]
        public string LayoutGuid;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("LayoutType")]
        public LayoutTypeEnum LayoutType;

        [XmlElement("ValueContent")]
        public string ValueContent;

        [XmlElement("PackageGuid")]
        public string PackageGuid;

        [XmlElement("XmlShemaValidatorPath")]
        public string XmlShemaValidatorPath;

        [XmlElement("ProjectId")]
        public long ProjectId;

        [XmlElement("UserIdCheckout")]
        public long UserIdCheckout;

        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        [XmlIgnore]
        public bool IsCheckoutItem;

        /// <summary>
        /// Id is -1 until something assigns it. When deserializing, XmlSerializer calls this
        /// constructor and then overwrites Id only if the XML contains an Id element.
        /// </summary>
        public LayoutTableVO() { Id = -1; }
    }
}
