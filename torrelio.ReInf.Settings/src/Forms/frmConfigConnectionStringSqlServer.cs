namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// String de conexao do SQL Server (servidor, banco, usuario e senha).
    /// </summary>
    public class frmConfigConnectionStringSqlServer : frmConfigConnectionString
    {
        public frmConfigConnectionStringSqlServer(string connectionString, string tableName, string typeTable)
            : base("Conexão SQL Server",
                   new[] { "Servidor", "Banco de dados", "Usuário", "Senha" },
                   new[] { "Server", "Database", "User Id", "Password" },
                   connectionString, tableName, typeTable)
        {
        }
    }
}
