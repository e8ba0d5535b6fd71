using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace torrelio.MicroFlow.Data.SQLServer
{
    /// <summary>
    /// Wraps a single SQL Server connection and at most one active transaction that all commands
    /// from this instance join.
    /// </summary>
    public class SQLHelper
    {
        private readonly SqlConnection _connection = new SqlConnection();

        private static SQLHelper _instance;

        private SqlTransaction _transaction;

        public SQLHelper()
        {
        }

        public SQLHelper(string connectionString)
        {
            try
            {
                OpenConnection(connectionString);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Solicita a execução de um comando (insert, update, delete ou verifica se o usuário existe)
        public object ExecuteCommand(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            try
            {
                var cmd = new SqlCommand {CommandText = commandText, Connection = _connection};
                // Once a transaction is open on the connection, SqlClient rejects any command that
                // is not enlisted in it, so every command copies it.
                if (_transaction != null) cmd.Transaction = _transaction;

                if (parameters != null)
                {
                    foreach (var p in parameters)
                        cmd.Parameters.Add(p);
                }

                return cmd.ExecuteScalar();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Solicita a execução de um comando (insert, update, delete ou verifica se o usuário existe)
        public object ExecuteNonQuery(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            try
            {
                var cmd = new SqlCommand {CommandText = commandText, Connection = _connection};
                if (_transaction != null) cmd.Transaction = _transaction;

                if (parameters != null)
                {
                    foreach (var p in parameters)
                        cmd.Parameters.Add(p);
                }

                return cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Solicita a abertura de uma transação (usado para apenas um comando)
        public void OpenTransaction()
        {
            _transaction = _connection.BeginTransaction();
        }

        // Abre a conexão com o banco
        public void OpenConnection(string connectionString)
        {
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

        // Solicita a confirmação da transação (usado para apenas um comando)
        public void CloseTransaction()
        {
            try
            {
                _transaction.Commit();
            }
            catch (Exception)
            {
                _transaction.Rollback();
                throw;
            }
        }

        // Fecha a conexão com o banco
        public void CloseConnection()
        {
            // Disposes the connection as well as closing it, so this instance cannot open a
            // connection again afterwards.
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
                _connection.Dispose();
            }
        }

        // Retorna uma seleção de registros do banco
        public DataSet SelectRegisters(string commandText, IEnumerable<SqlParameter> parameters = null)
        {
            var cmd = new SqlCommand()
            {
                CommandText = commandText,
                Connection = _connection,
                CommandTimeout = 60000
            };
            if (_transaction != null) cmd.Transaction = _transaction;

            if (parameters != null)
            {
                foreach (var p in parameters)
                    cmd.Parameters.Add(p);
            }

            var da = new SqlDataAdapter(cmd);
            var result = new DataSet();
            da.Fill(result);

            return result;
        }

        // Retorna uma seleção de registros do banco
        public SqlDataReader ExecuteDataReader(string commandText, IEnumerable<SqlParameter> parameters)
        {
            var cmd = new SqlCommand()
            {
                CommandText = commandText,
                Connection = _connection,
                CommandTimeout = 60000
            };
            if (_transaction != null) cmd.Transaction = _transaction;
            try
            {
                if (parameters != null)
                {
                    foreach (var p in parameters)
                        cmd.Parameters.Add(p);
                }

                return cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Converte o objeto do banco em int
        public static int? GetValueInt(object objectBD)
        {
            if (objectBD.GetType().Name.Contains("DBNull")) return null;
            return Convert.ToInt32(objectBD);
        }

        // Converte o objeto do banco em long
        public static long? GetValueLong(object objectBD)
        {
            if (objectBD.GetType().Name.Contains("DBNull")) return null;
            return Convert.ToInt64(objectBD);
        }

        // Converte o objeto do banco em Guid
        public static Guid? GetValueGuid(object objectBD)
        {
            // An empty string is also treated as no value, so blank GUID columns do not throw in
            // the Guid constructor.
            if (objectBD.GetType().Name.Contains("DBNull") || objectBD.ToString().Length.Equals(0)) return null;
            return new Guid(objectBD.ToString());
        }

        // Converte o objeto do banco em DateTime
        public static DateTime? GetValueDateTime(object objectBD)
        {
            if (objectBD.GetType().Name.Contains("DBNull")) return null;
            // This is a direct cast, so the column must already hold a DateTime; strings are not
            // parsed.
            return (DateTime) objectBD;
        }

        // Converte o objeto do banco em bool
        public static bool? GetValueBoolean(object objectBD)
        {
            if (objectBD.GetType().Name.Contains("DBNull")) return null;
            return Convert.ToBoolean(objectBD);
        }
    }
}
