#region Using

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    /// <summary>
    /// Text written as a CDATA section, so a connector's own XML (ConnectorData) travels inside the
    /// configuration without being escaped.
    /// </summary>
    public class CData : IXmlSerializable
    {
        public string Value;

        public CData()
        {
        }

        public CData(string value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Value = reader.ReadElementContentAsString();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteCData(Value);
        }
    }
}
