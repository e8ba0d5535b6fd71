using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torrelio.MicroFlow.Model.Config;

namespace torrelio.MicroFlow.Host
{
    /// <summary>
    /// Conteudo do arquivo de passos de um workflow (WorkFlow.ComponentsFileName, na pasta Config):
    /// &lt;Components&gt;&lt;Component Kind="1" Name="FILEREADER" Next="2 3" OnError="9" Attempts="3"&gt;&lt;FileReaderVO&gt;...&lt;/FileReaderVO&gt;&lt;/Component&gt;...&lt;/Components&gt;
    /// </summary>
    [XmlRoot("Components")]
    public class WorkFlowComponents
    {
        public WorkFlowComponents()
        {
            Components = new List<WorkFlowComponent>();
        }

        [XmlElement("Component")]
        public List<WorkFlowComponent> Components { get; set; }
    }

    /// <summary>
    /// Um passo: o componente Name (GetComponentName) com o VO de configuracao como ComponentData,
    /// os passos seguintes (Kinds separados por espaco), o passo de erro e o numero maximo de
    /// tentativas.
    /// </summary>
    public class WorkFlowComponent : ComponentConfig
    {
        [XmlAttribute]
        public int Kind { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Next { get; set; }

        [XmlAttribute]
        public int OnError { get; set; }

        [XmlAttribute]
        public int Attempts { get; set; }

        public IEnumerable<int> NextKinds()
        {
            return (Next ?? string.Empty).Split(new[] { ' ', ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);
        }
    }
}
