namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The history vo.
    /// </summary>
    public class HistoryVO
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
        /// The User.
        /// </summary>
        [XmlElement("UserId")]
        public long UserId;

        /// <summary>
        /// The ElementGuid.
        /// </summary>
        [XmlElement("ElementGuid")]
        public string ElementGuid;

        /// <summary>
        /// The TypeChange.
        /// </summary>
        [XmlElement("TypeChange")]
        public TypeChangeEnum TypeChange;

        /// <summary>
        /// The Description.
        /// </summary>
        [XmlElement("Description")]
        public string Description;

        /// <summary>
        /// The ChangedContent.
        /// </summary>
        [XmlElement("ChangedContent")]
        public string ChangedContent;

        /// <summary>
        /// The CreatedDate.
        /// </summary>
        [XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        /// <summary>
        /// The UserName.
        /// </summary>
        [XmlIgnore]
        public string UserName;

        /// <summary>
        /// The ElementName.
        /// </summary>
        [XmlIgnore]
        public string ElementName;

        #endregion
    }
}
