using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A SqlServerDAO class that implements simple funcionalities for SQL Server database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class SqlServerDAO : BaseProviderDAO<SqlConnection, SqlCommand, SqlDataAdapter>
    {
        #region Default Methods
        /// <summary>
        /// Adds Pooling=True when the connection string has no Pooling key. The key search ignores
        /// case, so an explicit setting such as Pooling=False is kept.
        /// </summary>
        private static string GetConnection(string connection)
        {
            if (string.IsNullOrEmpty(connection))
                return connection;
            if (connection.IndexOf("Pooling=", System.StringComparison.OrdinalIgnoreCase) == -1)
            {
                // Empty entries are dropped so a trailing ';' leaves no blank pair:
                // "Server=a;Database=b;" becomes "Server=a;Database=b;Pooling=True;".
                List<string> categories = connection.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                categories.Add("Pooling=True;");
                connection = string.Join(";", categories);
            }

            return connection;
        }

        /// <summary>
        /// A default constructor that initalize a new class of BaseSqlServerDao.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public SqlServerDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(GetConnection(connectionString), commandTimeoutExecution, isTransactionContext)
        {
        }
        #endregion
    }
}
