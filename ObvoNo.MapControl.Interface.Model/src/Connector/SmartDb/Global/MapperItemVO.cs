/*
 * A SmartDb mapper reference: a GUID string and a name.
 */
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.SmartDb.Global
{
    public class MapperItemVO
    {
        [XmlElement("Guid")]
        public string Guid;

        [XmlElement("Name")]
        public string Name;
    }
}
