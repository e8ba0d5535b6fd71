using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Workflow de um owner: os passos estao no arquivo ComponentsFileName e o primeiro passo e
    /// o componente de Kind StartComponentKind.
    /// </summary>
    public class WorkFlow
    {
        [XmlAttribute]
        public int WorkFlowKind { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public int StartComponentKind { get; set; }

        [XmlAttribute]
        public int ScheduleTimer { get; set; }

        [XmlAttribute]
        public string ComponentsFileName { get; set; }
    }
}
