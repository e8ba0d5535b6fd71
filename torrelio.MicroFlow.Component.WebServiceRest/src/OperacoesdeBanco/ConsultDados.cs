/*
 * Reads pending rows from two tables and returns one text column from every row whose Status is 2,
 * choosing SQL Server or Oracle by inspecting the connection string. Each query method opens its
 * own connection, runs the same fixed query for the chosen provider, reads all rows into a list
 * and closes the reader before the connection is disposed. HasDocumentsInProcessing builds on
 * GetDocumentsInProcessing to answer whether that list has any entry.
 */
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Logging;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace torrelio.MicroFlow.Component.WebServiceRest.OperacoesdeBanco
{
    public class ConsultDados
    {
        /// <summary>
        /// Shared by all instances. Every call on it uses the null-conditional operator, so nothing
        /// is logged while it holds null.
        /// </summary>
        private static LogHelper _log;

        /// <summary>
        /// Método que recupera todos os itens em processamento na tabela TBReprocessBatch
        /// </summary>
        /// <returns></returns>
        public List<string> GetDocumentsInProcessing()
        {
            _log?.Debug("Iniciando Consulta de Documentose em processamentos");

            List<string> results = new List<string>();

            // The connection string alone selects the provider. One containing the exact
            // upper-case text "DATA SOURCE=" goes to Oracle, and any other goes to SQL Server. The
            // check is case-sensitive, so a string written as "Data Source=" takes the SQL Server
            // branch.
            string connectionString = ApplicationManager.GetConnectionString();

            if (!connectionString.Contains("DATA SOURCE="))
            {
                string query = "SELECT SendResponse FROM TBReprocessBatch WHERE Status = 2";

                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    SqlCommand command = new SqlCommand(query, connection);
                    connection.Open();

                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // ToString turns each value into text, so a database null arrives as an
                        // empty string (DBNull.ToString returns String.Empty) rather than as null.
                        string sendResponse = reader["SendResponse"].ToString();
                        results.Add(sendResponse);
                    }
                    reader.Close();
                }
            }
            else if (connectionString.Contains("DATA SOURCE="))
            {
                string query = "SELECT SendResponse FROM TBReprocessBatch WHERE Status = 2";

                using (OracleConnection connection = new OracleConnection(connectionString))
                {
                    OracleCommand command = new OracleCommand(query, connection);
                    connection.Open();

                    OracleDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        string sendResponse = reader["SendResponse"].ToString();
                        results.Add(sendResponse);
                    }
                    reader.Close();
                }
            }
            else
            {
                throw new ArgumentException("Tipo de banco de dados inválido.");
            }
            // When no row matches, the result is an empty list, not null.
            return results;
        }

        public List<string> GetDocumentProcessingTbDocumets()
        {
            List<string> results = new List<string>();

            string connectionString = ApplicationManager.GetConnectionString();
            string databaseType = ApplicationManager.DatabaseType;

            // Uses the same provider rule as GetDocumentsInProcessing, but reads the XmlSent
            // column of TbDocuments. The query has no ORDER BY, so the order of the list is
            // whatever order the database returns.
            if (!connectionString.Contains("DATA SOURCE="))
            {
                string query = "SELECT XmlSent FROM TbDocuments WHERE Status = 2";

                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    SqlCommand command = new SqlCommand(query, connection);
                    connection.Open();

                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        string sendResponse = reader["XmlSent"].ToString();
                        results.Add(sendResponse);
                    }
                    reader.Close();
                }
            }
            else if (connectionString.Contains("DATA SOURCE="))
            {
                string query = "SELECT XmlSent FROM TbDocuments WHERE Status = 2";

                using (OracleConnection connection = new OracleConnection(connectionString))
                {
                    OracleCommand command = new OracleCommand(query, connection);
                    connection.Open();

                    OracleDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        string sendResponse = reader["XmlSent"].ToString();
                        results.Add(sendResponse);
                    }
                    reader.Close();
                }
            }
            else
            {
                throw new ArgumentException("Tipo de banco de dados inválido.");
            }

            return results;
        }


        /// <summary>
        /// Runs the full query and only counts the rows, so a single pending row gives true.
        /// Exceptions from connecting or querying propagate to the caller.
        /// </summary>
        public bool HasDocumentsInProcessing()
        {
            bool hasDocument = false;
            ConsultDados _consultDados = new ConsultDados();

            List<string> documents = _consultDados.GetDocumentsInProcessing();
            if(documents.Count > 0)
                hasDocument = true;

            return hasDocument;
        }

    }
}
