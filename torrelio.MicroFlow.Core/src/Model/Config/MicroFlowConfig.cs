/*
 * Root of the XML configuration, listing owners as repeated Owner elements directly under
 * MicroFlowConfig.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Conteudo do arquivo Config/MicroFlowConfig.xml (e do MicroFlowConfigTemplate.xml).
    /// </summary>
    [XmlRoot("MicroFlowConfig")]
    public class MicroFlowConfig
    {
        public MicroFlowConfig()
        {
            Owners = new List<Owner>();
        }

        public string Version { get; set; }

        [XmlElement("Owner")]
        public List<Owner> Owners { get; set; }

        public Owner GetOwnerById(int id)
        {
            // Returns the first owner with that Id, or null when none matches.
            return Owners.Find(o => o.Id == id);
        }
    }
}
