/*
 * Names one email attachment and carries its content as a Base64 string.
 */
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Email
{
    public class AttachmentEmailVO
    {
        [XmlElement("AttachmentName")]        
        public string AttachmentName;
        [XmlElement("ContentEncodedBase64")]
        public string ContentEncodedBase64;
    }
}
