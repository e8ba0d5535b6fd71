/*
 * Describes the XML shape of the ConfigParameters section, with each ConfigParameter as a repeated
 * child element and no wrapping list element.
 */
namespace lorlaTra.Mapper.Functions
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using lorlaTra.Client.Interface.Model.XmlConfiguration;

    [XmlRoot]
    public class ConfigParameters
    {
        [XmlElement]
        public List<ConfigParameter> ConfigParameter { get; set; }
    }
}
