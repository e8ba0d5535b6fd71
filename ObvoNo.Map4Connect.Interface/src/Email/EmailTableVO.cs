namespace ObvoNo.Map4Connect.Interface.ValueObject.Email
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The email table vo.
    /// </summary>
    public class EmailTableVO
    {
        #region Public Fields

        /// <summary>
        /// The Id.
        /// </summary>
        [XmlElement("Id")]
        public int Id;

        /// <summary>
        /// The EmailGuid.
        /// </summary>
        [XmlElement("EmailGuid")]
        public string EmailGuid;

        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The ValueContent.
        /// </summary>
        [XmlElement("ValueContent")]
        public string ValueContent;

        /// <summary>
        /// The LastUpdateDate.
        /// </summary>
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        #endregion
    }
}
