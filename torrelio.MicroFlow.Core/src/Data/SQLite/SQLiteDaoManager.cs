/*
 * Turns either a full SQLite connection string or a database file path into an AbstractDaoHelper
 * whose connections are SQLiteConnection objects.
 */
using System.Data.Common;
using System.Data.SQLite;

namespace torrelio.MicroFlow.Data.SQLite
{
    /// <summary>
    /// Fornece o AbstractDaoHelper de um banco SQLite, a partir da string de conexao ou do
    /// caminho do arquivo.
    /// </summary>
    public class SQLiteDaoManager
    {
        private static readonly SQLiteDaoManager _instance = new SQLiteDaoManager();

        public static SQLiteDaoManager Instance
        {
            get { return _instance; }
        }

        public AbstractDaoHelper GetDaoHelper(string connectionStringOrPath)
        {
            // Text containing "Data Source" in any case is taken as a connection string; anything
            // else, such as C:\data\flow.db, is treated as a file path and wrapped by
            // SQLiteConnectionStringBuilder.
            var connectionString = connectionStringOrPath.IndexOf("Data Source", System.StringComparison.OrdinalIgnoreCase) >= 0
                ? connectionStringOrPath
                : new SQLiteConnectionStringBuilder { DataSource = connectionStringOrPath }.ConnectionString;

            return new SQLiteDaoHelper(connectionString);
        }

        private class SQLiteDaoHelper : AbstractDaoHelper
        {
            public SQLiteDaoHelper(string connectionString) : base(connectionString)
            {
            }

            protected override DbConnection CreateConnection()
            {
                return new SQLiteConnection(ConnectionString);
            }

            protected override DbDataAdapter CreateDataAdapter(DbCommand command)
            {
                // The cast holds because the command comes from a SQLiteConnection's
                // CreateCommand.
                return new SQLiteDataAdapter((SQLiteCommand)command);
            }
        }
    }
}
