namespace ObvoNo.Map4Connect.Interface.ValueObject.Email
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The address email vo.
    /// </summary>
    public class AddressEmailVO
    {
        #region Public Fields

        /// <summary>
        /// The EmailsToDestinations.
        /// </summary>
        [XmlArray("EmailsToDestinations")]
        [XmlArrayItem("EmailToDestination")]
        public List<string> EmailsToDestinations;

        /// <summary>
        /// The CCs.
        /// </summary>
        [XmlArray("CCs")]
        [XmlArrayItem("CC")]
        public List<string> CCs;

        /// <summary>
        /// The CCOs.
        /// </summary>
        [XmlArray("CCOs")]
        [XmlArrayItem("CCO")]
        public List<string> CCOs;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressEmailVO"/> class.
        /// </summary>
        public AddressEmailVO()
        {
            // All three lists start empty rather than null, so callers can add addresses straight
            // away.
            this.EmailsToDestinations = new List<string>();
            this.CCs = new List<string>();
            this.CCOs = new List<string>();
        }

        #endregion
    }
}
