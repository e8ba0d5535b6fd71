namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The project vo.
    /// </summary>
    public class ProjectVO
    {
        #region Public Fields

        /// <summary>
        /// The Id.
        /// </summary>
        [XmlElement("Id")]
        public int Id;

        /// <summary>
        /// The IdentifierGuid.
        /// </summary>
        [XmlElement("IdentifierGuid")]
        public string IdentifierGuid;

        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The Description.
        /// </summary>
        [XmlElement("Description")]
        public string Description;

        /// <summary>
        /// The WorkspaceDirectory.
        /// </summary>
        [XmlElement("WorkspaceDirectory")]
        public string WorkspaceDirectory;

        /// <summary>
        /// The LastUpdateDate.
        /// </summary>
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        /// <summary>
        /// The CreatedDate.
        /// </summary>
        [XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        #endregion
    }
}
