/*
 * Return side of an owner's setup: timer and document count kept as text, a directory or database
 * target, and name patterns for each workflow.
 */
using System.Collections.Generic;
using torrelio.MicroFlow.Model.Agent;

namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Destino dos documentos de retorno: um diretorio ou uma tabela.
    /// </summary>
    public class ReturnConfig
    {
        public ReturnConfig()
        {
            // Starts empty, so XML without configurations gives an empty list rather than null.
            MicroFlowConfigurations = new List<MicroFlowConfiguration>();
        }

        public string Timer { get; set; }

        public string QuantityDocumentsToReturn { get; set; }

        public DirectoryConfig DirectoryConfig { get; set; }

        public DatabaseConfig DatabaseConfig { get; set; }

        public List<MicroFlowConfiguration> MicroFlowConfigurations { get; set; }
    }
}
