/*
 * Runs Oracle commands over one OracleConnection held by the instance: a constructor or
 * OpenConnection opens it, every command method reuses it, and CloseConnection ends it. Commands
 * fail until the connection is open, so the parameterless constructor must be followed by
 * OpenConnection.
 */
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Data;

namespace torrelio.MicroFlow.Data.Oracle
{
    public class OracleHelper
    {
        /// <summary>
        /// Shared by all commands of this instance; it is not opened or closed per call.
        /// </summary>
        private readonly OracleConnection _connection = new OracleConnection();
        private static OracleHelper instance;

        public OracleHelper()
        {
        }

        public OracleHelper(string connectionString)
        {
            try
            {
                // Opens at construction, so a bad connection string fails here rather than on the
                // first command.
                OpenConnection(connectionString);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Solicita a execução de um comando (insert, update, delete ou verifica se o usuário existe)
        public object ExecuteNonQuery(string commandText, IEnumerable<OracleParameter> parameters = null)
        {
            try
            {
                // BindByName stays at its default here, so parameters bind by position in list
                // order, unlike the other command methods.
                var cmd = new OracleCommand
                {
                    CommandText = commandText,
                    Connection = _connection
                };

                if (parameters != null)
                {
                    foreach (var p in parameters)
                        cmd.Parameters.Add(p);
                }

                // Returns the affected row count boxed as object.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public DataSet SelectRegisters(string commandText, IEnumerable<OracleParameter> parameters = null)
        {
            // CommandTimeout is in seconds; BindByName matches parameters to their named
            // placeholders whatever the list order.
            var cmd = new OracleCommand()
            {
                CommandText = commandText,
                Connection = _connection,
                CommandTimeout = 60000,
                BindByName = true
            };
            if (parameters != null)
            {
                foreach (var p in parameters)
                    cmd.Parameters.Add(p);
            }

            var da = new OracleDataAdapter(cmd);
            var result = new DataSet();
            // Fill leaves the already open shared connection open.
            da.Fill(result);

            return result;
        }

        /// <summary>
        /// Runs the command (a query or DML) and returns the first column of the first row.
        /// </summary>
        public object ExecuteCommand(string commandText, IEnumerable<OracleParameter> parameters)
        {
            return CreateCommand(commandText, parameters).ExecuteScalar();
        }

        public OracleDataReader ExecuteDataReader(string commandText, IEnumerable<OracleParameter> parameters)
        {
            // The reader reads over the shared connection, so it must be consumed before
            // CloseConnection.
            return CreateCommand(commandText, parameters).ExecuteReader();
        }

        private OracleCommand CreateCommand(string commandText, IEnumerable<OracleParameter> parameters)
        {
            var cmd = new OracleCommand { CommandText = commandText, Connection = _connection, BindByName = true };
            if (parameters != null)
            {
                foreach (var p in parameters)
                    cmd.Parameters.Add(p);
            }

            return cmd;
        }

        // Abre a conexão com o banco
        public void OpenConnection(string connectionString)
        {
            // Acts only on a closed connection: if it is already open, the new connection string
            // is ignored.
            if (_connection.State == ConnectionState.Closed)
            {
                try
                {
                    _connection.ConnectionString = connectionString;
                    _connection.Open();
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        // Fecha a conexão com o banco
        public void CloseConnection()
        {
            // Closing a connection that is not open is skipped; after closing, OpenConnection can
            // reopen it.
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }
        }
    }
}
