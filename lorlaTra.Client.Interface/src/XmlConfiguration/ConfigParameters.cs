using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// ConfigParameters/ConfigParameters.xml: named values (e.g. CUSTOMERNAME) that replace %NAME% in the
    /// connector's Config.xml.
    /// </summary>
    [XmlRoot("ConfigParameters")]
    public class ConfigParameters
    {
        public ConfigParameters()
        {
            Parameter = new List<ParameterVO>();
        }

        [XmlElement("Parameter")]
        public List<ParameterVO> Parameter { get; set; }
    }

    public class ParameterVO
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Value")]
        public string Value { get; set; }
    }

    /// <summary>One ConfigParameter of a MicroFlowConfig owner.</summary>
    public class ConfigParameter
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Value")]
        public string Value { get; set; }
    }
}
