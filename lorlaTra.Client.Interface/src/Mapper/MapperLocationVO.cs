/*
 * Pairs a mapper id with a numeric mapper type, both read from XML elements; the type starts at
 * zero.
 */
using System.Xml.Serialization;


namespace lorlaTra.Client.Interface.Model.Mapper
{
    public class MapperLocationVO
    {
        public MapperLocationVO()
        {
            MapperType = default(int);
        }
        [XmlElement("MapperId")]
        public string MapperId { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }
    }
}
