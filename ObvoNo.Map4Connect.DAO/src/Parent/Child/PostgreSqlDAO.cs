/*
 * Runs SQL on PostgreSQL through Npgsql using a lazily created connection. Without a transaction
 * context, each ExecuteScalar, ExecuteNonQuery or ExecuteReader call opens the connection in
 * LoadCommand and disposes it in its finally block, even when it fails. With a transaction
 * context, the caller opens once with OpenConnection(true) and every command joins that
 * transaction. The connection then stays open until CloseConnection(true) commits or
 * RollBackConnection(true) rolls back. _isTransactionContext is shared state: OpenConnection
 * overwrites it, and the Execute methods read it to decide whether to close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Parameter = ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others.ParameterDBVO;

namespace ObvoNo.Map4Connect.DAO.Parent.Child
{
    /// <summary>
    /// PostgreSQL counterpart of SqlServerDAO: one connection and at most one transaction.
    /// Outside a transaction each command opens and closes its own connection.
    /// </summary>
    public class PostgreSqlDAO
    {
        private string _connectionString;
        private NpgsqlConnection _connection;
        private NpgsqlTransaction _transaction;
        private readonly int _commandTimeoutExecution;
        private bool _isTransactionContext;
        /// <summary>
        /// Kept so that LoadCommand can attach the cause to the exception it throws when
        /// OpenConnection returns false.
        /// </summary>
        private Exception _lastOpenError;

        public PostgreSqlDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
        {
            _connectionString = connectionString;
            _commandTimeoutExecution = commandTimeoutExecution;
            _isTransactionContext = isTransactionContext;
        }

        private NpgsqlConnection Connection
        {
            // Created on first use, and again after CloseConnection or SetConnectionString has set
            // the field to null.
            get { return _connection ?? (_connection = new NpgsqlConnection(_connectionString)); }
        }

        public bool SetConnectionString(string connectionString)
        {
            // A new string is taken only while no connection is open; nulling the field makes the
            // next use build a connection with that string.
            if (_connection != null && _connection.State != ConnectionState.Closed)
                return false;

            _connectionString = connectionString;
            _connection = null;
            return true;
        }

        public bool OpenConnection(bool isTransactionContext)
        {
            _isTransactionContext = isTransactionContext;

            if (Connection.State == ConnectionState.Closed)
            {
                try
                {
                    // The field is not null here because the Connection getter above has just
                    // created it.
                    _connection.Open();

                    if (_isTransactionContext)
                        _transaction = _connection.BeginTransaction();
                }
                catch (Exception ex)
                {
                    _lastOpenError = ex;
                    _connection.Close();
                    return false;
                }
            }
            else if (_isTransactionContext && _transaction == null)
            {
                // An already open connection gets a transaction only if it has none yet, so
                // repeated OpenConnection(true) calls share one transaction.
                _transaction = _connection.BeginTransaction();
            }

            return true;
        }

        public void CloseConnection(bool isTransactionContext)
        {
            // A commit that fails is rolled back and its error is thrown after the connection is
            // closed.
            Exception commitError = null;
            // Commit happens only for an open connection with a pending transaction and a true
            // flag; otherwise the transaction reference is simply dropped before the connection is
            // disposed.
            if (_connection?.State == ConnectionState.Open && isTransactionContext && _transaction != null)
            {
                try
                {
                    _transaction.Commit();
                }
                catch (Exception ex)
                {
                    commitError = ex;
                    _transaction.Rollback();
                }
                finally
                {
                    _transaction.Dispose();
                }
            }

            _transaction = null;

            if (_connection != null)
            {
                try
                {
                    _connection.Dispose();
                }
                finally
                {
                    _connection = null;
                }
            }

            if (commitError != null)
                throw new InvalidOperationException("The transaction could not be committed.", commitError);
        }

        public void RollBackConnection(bool isTransactionContext)
        {
            if (_connection?.State == ConnectionState.Open)
            {
                if (isTransactionContext && _transaction != null)
                {
                    try
                    {
                        // Rollback errors are swallowed so that the connection still gets closed.
                        _transaction.Rollback();
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                _transaction = null;
                // The connection is closed but kept, unlike in CloseConnection, so a later
                // OpenConnection reopens the same object.
                _connection.Close();
            }
        }

        public object ExecuteScalar(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var command = LoadCommand(commandText, parameters))
                {
                    return command.ExecuteScalar();
                }
            }
            finally
            {
                // The scalar is read before the using block disposes the command; outside a
                // transaction the connection is disposed even when the command throws.
                if (!_isTransactionContext)
                    CloseConnection(false);
            }
        }

        public void ExecuteNonQuery(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var command = LoadCommand(commandText, parameters))
                {
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(false);
            }
        }

        /// <summary>
        /// Any failure returns null.
        /// </summary>
        public DataSet ExecuteReader(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                return ExecuteReaderThrow(commandText, parameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public DataSet ExecuteReaderThrow(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var command = LoadCommand(commandText, parameters))
                using (var adapter = new NpgsqlDataAdapter(command))
                {
                    var data = new DataSet();
                    // Fill adds one DataTable to the set for each result set the command returns.
                    adapter.Fill(data);
                    return data;
                }
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(false);
            }
        }

        private NpgsqlCommand LoadCommand(string commandText, Dictionary<string, Parameter> parameters)
        {
            // The connection is opened with the current context flag, and OpenConnection's false
            // result is turned into an exception carrying the stored open error.
            if (Connection.State == ConnectionState.Closed && !OpenConnection(_isTransactionContext))
                throw new InvalidOperationException("The connection could not be opened.", _lastOpenError);

            var command = new NpgsqlCommand(commandText, _connection) { CommandTimeout = _commandTimeoutExecution };

            if (_isTransactionContext)
                command.Transaction = _transaction;

            if (parameters != null)
            {
                foreach (KeyValuePair<string, Parameter> parameter in parameters)
                    command.Parameters.Add(new NpgsqlParameter(parameter.Key, parameter.Value.DbType) { Value = parameter.Value.Value ?? DBNull.Value });
            }

            return command;
        }
    }
}
