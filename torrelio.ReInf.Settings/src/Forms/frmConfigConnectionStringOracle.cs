namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// String de conexao do Oracle (data source host:porta/servico, usuario e senha).
    /// </summary>
    public class frmConfigConnectionStringOracle : frmConfigConnectionString
    {
        public frmConfigConnectionStringOracle(string connectionString, string tableName, string typeTable)
            : base("Conexão Oracle",
                   new[] { "Data Source", "Usuário", "Senha" },
                   new[] { "Data Source", "User Id", "Password" },
                   connectionString, tableName, typeTable)
        {
        }
    }
}
