/*
 * Holds an email's recipient lists: direct, copy and blind-copy addresses. XmlSerializer writes
 * each list as a wrapper element with one child per address.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Email
{
    public class AddressEmailVO
    {
        /// <summary>Destinatário</summary>
        [XmlArray(nameof(EmailsToDestinations))]
        [XmlArrayItem("EmailToDestination")]
        public List<string> EmailsToDestinations;

        /// <summary>Cópias</summary>
        [XmlArray(nameof(CCs))]
        [XmlArrayItem("CC")]
        public List<string> CCs;

        /// <summary>Cópias Ocultas</summary>
        [XmlArray(nameof(CCOs))]
        [XmlArrayItem("CCO")]
        public List<string> CCOs;

        /// <summary>
        /// Every list starts empty, so callers can add addresses without null checks.
        /// </summary>
        public AddressEmailVO()
        {
            EmailsToDestinations = new List<string>();
            CCs = new List<string>();
            CCOs = new List<string>();
        }
    }
}
