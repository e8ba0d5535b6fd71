namespace torrelio.MicroFlow.Model.Agent
{
    /// <summary>
    /// Tabelas de entrada e de integracao do agente; Provider e "SQLSERVER" ou "ORACLE".
    /// </summary>
    public class DatabaseConfig
    {
        public string ConnectionString { get; set; }

        public string Provider { get; set; }

        public string InputTableName { get; set; }

        public string IntegrationTableName { get; set; }

        public int QuantityDocumentsToExtract { get; set; }
    }
}
