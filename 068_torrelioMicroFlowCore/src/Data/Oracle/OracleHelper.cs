using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace torrelio.MicroFlow.Data.Oracle
{
    /// <summary>
    /// Comandos em um banco Oracle sobre uma conexao aberta no construtor.
    /// </summary>
    public class OracleHelper
    {
        private readonly OracleConnection _connection;

        public OracleHelper(string connectionString)
        {
            _connection = new OracleConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Executa o comando (consulta ou DML) e devolve a primeira coluna da primeira linha.
        /// </summary>
        public object ExecuteCommand(string commandText, IEnumerable<OracleParameter> parameters)
        {
            return CreateCommand(commandText, parameters).ExecuteScalar();
        }

        public OracleDataReader ExecuteDataReader(string commandText, IEnumerable<OracleParameter> parameters)
        {
            return CreateCommand(commandText, parameters).ExecuteReader(CommandBehavior.CloseConnection);
        }

        private OracleCommand CreateCommand(string commandText, IEnumerable<OracleParameter> parameters)
        {
            var command = new OracleCommand { CommandText = commandText, Connection = _connection, BindByName = true };
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                    command.Parameters.Add(parameter);
            }

            return command;
        }
    }
}
