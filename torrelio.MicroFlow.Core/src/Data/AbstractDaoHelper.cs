/*
 * Wraps ADO.NET calls over a provider chosen by subclasses, which supply the connection and data
 * adapter; every public call builds a fresh connection and command, runs one statement and
 * disposes both.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace torrelio.MicroFlow.Data
{
    /// <summary>
    /// Acesso a um banco por ADO.NET: cada chamada abre e fecha a sua conexao.
    /// </summary>
    public abstract class AbstractDaoHelper
    {
        protected readonly string ConnectionString;

        protected AbstractDaoHelper(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Called once per query; each call must return a new unopened connection, because
        /// ExecuteScalar and ExecuteNonQuery open it and the using block disposes it at the end.
        /// </summary>
        protected abstract DbConnection CreateConnection();

        protected abstract DbDataAdapter CreateDataAdapter(DbCommand command);

        /// <summary>
        /// Resultado da consulta em um DataSet.
        /// </summary>
        public DataSet ExecuteReader(string query, IEnumerable<DbParameter> parameters)
        {
            using (var connection = CreateConnection())
            using (var command = CreateCommand(connection, query, parameters))
            {
                var result = new DataSet();
                // No Open call is needed here: Fill opens the closed connection itself and closes
                // it again after reading.
                CreateDataAdapter(command).Fill(result);
                return result;
            }
        }

        /// <summary>
        /// Primeira coluna da primeira linha como texto; null quando nao ha valor.
        /// </summary>
        public string ExecuteScalar(string query, IEnumerable<DbParameter> parameters)
        {
            using (var connection = CreateConnection())
            using (var command = CreateCommand(connection, query, parameters))
            {
                connection.Open();
                var result = command.ExecuteScalar();
                // A DBNull value and an empty result both come back as null, so callers test only
                // one value.
                return result == null || result is System.DBNull ? null : result.ToString();
            }
        }

        public int ExecuteNonQuery(string query, IEnumerable<DbParameter> parameters)
        {
            using (var connection = CreateConnection())
            using (var command = CreateCommand(connection, query, parameters))
            {
                connection.Open();
                // Returns the affected row count reported by the provider.
                return command.ExecuteNonQuery();
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string query, IEnumerable<DbParameter> parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = query;
            // A null parameter list yields a command with no parameters; otherwise each given
            // parameter is attached to this command.
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                    command.Parameters.Add(parameter);
            }

            return command;
        }
    }
}
