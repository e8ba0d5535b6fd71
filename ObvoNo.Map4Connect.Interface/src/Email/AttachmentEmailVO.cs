namespace ObvoNo.Map4Connect.Interface.ValueObject.Email
{
    using System.Xml.Serialization;

    /// <summary>
    /// The attachment email vo.
    /// </summary>
    public class AttachmentEmailVO
    {
        #region Public Fields

        /// <summary>
        /// The AttachmentName.
        /// </summary>
        [XmlElement("AttachmentName")]
        public string AttachmentName;

        /// <summary>
        /// The ContentEncodedBase64.
        /// </summary>
        [XmlElement("ContentEncodedBase64")]
        public string ContentEncodedBase64;

        #endregion
    }
}
