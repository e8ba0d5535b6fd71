using torrelio.MicroFlow.Model.Agent;

namespace torrelio.MicroFlow.Agent.Core.Config
{
    /// <summary>
    /// Processo de envio ou de retorno de um workflow de um owner, executado pelo agente.
    /// </summary>
    public class Process
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public int OwnerId { get; set; }

        public string OwnerName { get; set; }

        public int Kind { get; set; }

        public string QuantityDocumentsToReturn { get; set; }

        public DirectoryConfig DirectoryConfig { get; set; }

        public DatabaseConfig DatabaseConfig { get; set; }
    }
}
