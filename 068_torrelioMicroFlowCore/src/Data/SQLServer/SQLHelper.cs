using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace torrelio.MicroFlow.Data.SQLServer
{
    /// <summary>
    /// Comandos em um banco SQL Server sobre uma conexao aberta no construtor (como o SQLHelper
    /// do ReInf Settings).
    /// </summary>
    public class SQLHelper
    {
        private readonly SqlConnection _connection;

        public SQLHelper(string connectionString)
        {
            _connection = new SqlConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Executa o comando e devolve a primeira coluna da primeira linha.
        /// </summary>
        public object ExecuteCommand(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            return CreateCommand(commandText, parameters).ExecuteScalar();
        }

        public int ExecuteNonQuery(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            return CreateCommand(commandText, parameters).ExecuteNonQuery();
        }

        public DataSet SelectRegisters(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            var result = new DataSet();
            new SqlDataAdapter(CreateCommand(commandText, parameters)).Fill(result);
            return result;
        }

        public SqlDataReader ExecuteDataReader(string commandText, IEnumerable<SqlParameter> parameters)
        {
            return CreateCommand(commandText, parameters).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public void CloseConnection()
        {
            _connection.Close();
        }

        private SqlCommand CreateCommand(string commandText, IEnumerable<SqlParameter> parameters)
        {
            var command = new SqlCommand { CommandText = commandText, Connection = _connection, CommandTimeout = 60000 };
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                    command.Parameters.Add(parameter);
            }

            return command;
        }
    }
}
