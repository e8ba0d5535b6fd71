/*
 * Opens an Oracle connection with the given string, runs the query and returns the first column of
 * the first row as text; Convert.ToString gives "" when the result is null or DBNull, and the
 * using blocks dispose the command and connection even when the call throws.
 */
using System;
using Oracle.ManagedDataAccess.Client;

namespace torrelio.Map4Connect.Functions.Helpers.Database
{
    /// <summary>Oracle query, first value of its result as text.</summary>
    public class OracleHelperConnHelper
    {
        public string ExecuteCommand(string connectionString, string query)
        {
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();

                using (var command = new OracleCommand(query, connection))
                    return Convert.ToString(command.ExecuteScalar());
            }
        }
    }
}
