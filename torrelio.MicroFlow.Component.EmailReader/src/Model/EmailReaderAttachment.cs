/*
 * One kept attachment: its file name and its content as Base64 or, for .xml and .txt, decoded
 * text.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.EmailReader.Model
{
    public class EmailReaderAttachment
    {
        [XmlElement]
        public string Name { get; set; }

        [XmlElement]
        public string Content { get; set; }
    }
}
