/*
 * Serializes a list of e-mail account and type pairs under an EmailDestination root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.Email
{
    [XmlRoot("EmailDestination")]
    public class EmailDestinationVO
    {
        /// <summary>
        /// Items are written as repeated EmailItem elements directly under the root, with no
        /// wrapper element, and a new instance has this list null.
        /// </summary>
        [XmlElement("EmailItem")]
        public List<EmailDestinationItemVO> EmailDestinationItens;
    }

    public class EmailDestinationItemVO
    {
        [XmlElement("EmailAccount")]
        public string EmailAccount;
        [XmlElement("Type")]
        public string Type;
    }
}
