using System.Xml.Linq;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Configuracao de um passo do workflow; ComponentData e o XML do VO do componente
    /// (ComponentData.ToString() devolve esse XML).
    /// </summary>
    public class ComponentConfig
    {
        [XmlAnyElement]
        public XElement ComponentData { get; set; }
    }
}
