/*
 * Root of the email connector settings, with one section for receiving mail and one for sending
 * it.
 */
#region Using

using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Email
{
    [XmlRoot("EmailData")]
    public class EmailDataVO
    {
        [XmlElement("ReceiveInformations")]
        public EmailReceiverVO ReceiveInformations;

        [XmlElement("SendEmail")]
        public SendEmailVO SendInformations;
    }
}
