/*
 * Wraps a string so XmlSerializer writes it as a CDATA section and reads it back from the
 * element's text.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Texto serializado como secao CDATA, para levar XML dentro de outro XML sem escapa-lo.
    /// </summary>
    public class CData : IXmlSerializable
    {
        private string _value;

        /// <summary>
        /// This parameterless constructor lets XmlSerializer create the object before ReadXml fills
        /// it.
        /// </summary>
        public CData()
        {
        }

        public CData(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

        public override string ToString()
        {
            return _value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads CDATA or plain text content and moves past the end element.
            _value = reader.ReadElementContentAsString();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteCData(_value);
        }
    }
}
