using System.Data.SqlClient;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Runs a script on SQL Server and returns its first value.
    /// </summary>
    public class DAOHelper
    {
        private readonly string _connectionString;

        public DAOHelper()
        {
        }

        public DAOHelper(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Uses the given connection string, or the one this helper was made with when it is empty.
        /// </summary>
        public object ExecuteCommand(string connectionString, string command, object parameters)
        {
            using (var connection = new SqlConnection(string.IsNullOrEmpty(connectionString) ? _connectionString : connectionString))
            using (var sqlCommand = new SqlCommand(command, connection))
            {
                connection.Open();
                return sqlCommand.ExecuteScalar();
            }
        }
    }
}
