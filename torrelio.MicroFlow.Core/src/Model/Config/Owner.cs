using System.Collections.Generic;
using System.Xml.Serialization;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Cliente (CNPJ) atendido pelo MicroFlow, com seus parametros, workflows e a configuracao
    /// de envio e retorno dos documentos.
    /// </summary>
    public class Owner
    {
        public Owner()
        {
            ConfigParameters = new List<ConfigParameter>();
            WorkFlows = new List<WorkFlow>();
        }

        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        public List<ConfigParameter> ConfigParameters { get; set; }

        public List<WorkFlow> WorkFlows { get; set; }

        public SendConfig SendConfiguration { get; set; }

        public ReturnConfig ReturnConfiguration { get; set; }

        /// <summary>
        /// Copia do owner (por serializacao). Com keepId = false a copia recebe Id 0.
        /// </summary>
        public Owner Clone(bool keepId)
        {
            var clone = XmlHelper.XmlDeserialize<Owner>(XmlHelper.XmlSerialize(this));
            if (!keepId)
                clone.Id = 0;
            return clone;
        }
    }
}
