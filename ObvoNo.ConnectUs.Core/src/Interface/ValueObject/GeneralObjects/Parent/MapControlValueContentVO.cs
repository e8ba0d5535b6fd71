/*
 * The settings a map control keeps encrypted: an alert email string and a list of limit
 * configurations, serialized under the MapControlValueContent root with one Item per limit.
 */
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    [System.Xml.Serialization.XmlRoot("MapControlValueContent")]
    public class MapControlValueContentVO
    {
        [System.Xml.Serialization.XmlElement("AlertEmails")]
        public string AlertEmails;

        [System.Xml.Serialization.XmlArray("LimitConfigurations")]
        [System.Xml.Serialization.XmlArrayItem("Item")] 
        public List<LimitConfigurationVO> LimitConfigurations;

        public MapControlValueContentVO()
        {
            // AlertEmails starts empty, but LimitConfigurations stays null unless it is assigned
            // or present in the XML being read.
            AlertEmails = string.Empty;
        }
    }
}
