namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The project checkout item vo.
    /// </summary>
    public class ProjectCheckoutItemVO
    {
        #region Public Fields

        /// <summary>
        /// The Id.
        /// </summary>
        [XmlElement("Id")]
        public long Id;

        /// <summary>
        /// The ProjectId.
        /// </summary>
        [XmlElement("ProjectId")]
        public long? ProjectId;

        /// <summary>
        /// The UserId.
        /// </summary>
        [XmlElement("UserId")]
        public long UserId;

        /// <summary>
        /// The ElementItemType.
        /// </summary>
        [XmlElement("ElementItemType")]
        public ElementItemTypeEnum ElementItemType;

        /// <summary>
        /// The ElementName.
        /// </summary>
        [XmlElement("ElementName")]
        public string ElementName;

        /// <summary>
        /// The ElementGuid.
        /// </summary>
        [XmlElement("ElementGuid")]
        public string ElementGuid;

        /// <summary>
        /// The CreatedDate.
        /// </summary>
        [XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        #endregion
    }
}
