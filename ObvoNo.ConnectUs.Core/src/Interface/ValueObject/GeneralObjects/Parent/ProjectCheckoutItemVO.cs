/*
 * Links a user id to one element, identified by item type, name and guid, under a project, with a
 * creation date.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class ProjectCheckoutItemVO : ObjectWithProjectVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public Int64 Id;

        [System.Xml.Serialization.XmlElement("UserId")]
        public Int64 UserId;

        [System.Xml.Serialization.XmlElement("ElementItemType")]
        public ElementItemTypeEnum ElementItemType;

        [System.Xml.Serialization.XmlElement("ElementName")]
        public string ElementName;

        [System.Xml.Serialization.XmlElement("ElementGuid")]
        public string ElementGuid;

        [System.Xml.Serialization.XmlElement("CreatedDate")]
        public DateTime CreatedDate;
    }
}
