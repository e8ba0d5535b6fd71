using System.Collections.Generic;
using torrelio.MicroFlow.Model.Agent;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Origem dos documentos enviados pelo agente: um diretorio ou uma tabela.
    /// </summary>
    public class SendConfig
    {
        public SendConfig()
        {
            MicroFlowConfigurations = new List<MicroFlowConfiguration>();
        }

        public string Timer { get; set; }

        public DirectoryConfig DirectoryConfig { get; set; }

        public DatabaseConfig DatabaseConfig { get; set; }

        public List<MicroFlowConfiguration> MicroFlowConfigurations { get; set; }
    }
}
