using Npgsql;

namespace ObvoNo.ConnectUs.Core.DAO.Parent.Child
{
    /// <summary>
    /// A PostgreSQLDAO class that implements simple funcionalities for PostgreSQL database querys.
    /// Note: To use this class make sure that the queries are made in this SQL language.
    /// </summary>
    public class PostgreSQLDAO : BaseProviderDAO<NpgsqlConnection, NpgsqlCommand,NpgsqlDataAdapter>
    {
        /// <summary>
        /// A default constructor that initalize a new class of PostgreSQLDAO.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public PostgreSQLDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }
    }
}
