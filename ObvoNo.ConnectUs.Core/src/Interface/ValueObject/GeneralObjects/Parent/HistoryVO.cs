/*
 * One history entry: a change of a given kind to an element, made by a user and optionally tied to
 * a project. UserName and ElementName are XmlIgnore, so they never reach the XML and must be
 * filled in separately.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class HistoryVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public long Id;

        /// <summary>
        /// Nullable, so an entry can exist without any project.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ProjectId")]
        public long? ProjectId;

        [System.Xml.Serialization.XmlElement("UserId")]
        public long UserId;

        [System.Xml.Serialization.XmlElement("ElementGuid")]
        public string ElementGuid;

        [System.Xml.Serialization.XmlElement("TypeChange")]
        public TypeChangeEnum TypeChange;

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description;

        [System.Xml.Serialization.XmlElement("ChangedContent")]
        public string ChangedContent;

        [System.Xml.Serialization.XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        [System.Xml.Serialization.XmlIgnore]
        public String UserName;

        [System.Xml.Serialization.XmlIgnore]
        public String ElementName;
    }
}
