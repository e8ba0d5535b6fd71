/*
 * Runs SQL Server commands over one SqlConnection and, in transaction context, one SqlTransaction,
 * both kept in fields across calls. Each Execute method builds its command through
 * LoadSqlServerCommand, which opens the connection on demand and attaches the transaction. When
 * the connection is opened in transaction context, the transaction is begun at the same time.
 * Outside transaction context every Execute method closes and disposes the connection in its
 * finally block, so the next command runs on a new connection object. Inside it, the connection
 * stays open until the caller ends the unit with CloseConnection, which commits, or with
 * RollBackConnection. Parameter dictionaries are converted to SqlParameters by DbType before the
 * command runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using Parameter = ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others.ParameterDBVO;

namespace ObvoNo.Map4Connect.DAO.Parent.Child
{
    public class SqlServerDAO
    {
        /// <summary>
        /// Kept apart from the connection so the Connection getter can build a new SqlConnection
        /// after ConnectionClose has disposed and cleared the old one.
        /// </summary>
        private string _connectionString;
        private SqlConnection _sqlServerConnection;
        /// <summary>
        /// Set only by OpenConnection and cleared by CloseConnection; RollBackConnection leaves the
        /// rolled-back object in place.
        /// </summary>
        private SqlTransaction _sqlServerTransaction;
        /// <summary>
        /// Applied to every command as SqlCommand.CommandTimeout, which counts seconds.
        /// </summary>
        private readonly int _commandTimeoutExecution;
        /// <summary>
        /// Decides whether commands get the transaction and whether Execute methods close the
        /// connection afterwards; OpenConnection overwrites it with its argument.
        /// </summary>
        private bool _isTransactionContext;
        /// <summary>
        /// Filled when Open or BeginTransaction fails, so LoadSqlServerCommand can pass it on as
        /// the inner exception.
        /// </summary>
        private Exception _lastOpenError;

        /// <summary>
        /// Recreates the connection from _connectionString when ConnectionClose has set the field
        /// to null; OpenConnection reads this getter before touching the field directly.
        /// </summary>
        protected virtual SqlConnection Connection
        {
            get
            {
                if (_sqlServerConnection == null)
                {
                    _sqlServerConnection = new SqlConnection();
                    _sqlServerConnection.ConnectionString = _connectionString;
                }
                return _sqlServerConnection;
            }
        }

        /// <summary>
        /// The connection is created here but not opened; opening happens in OpenConnection, called
        /// by the caller or by LoadSqlServerCommand.
        /// </summary>
        public SqlServerDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
        {
            _connectionString = connectionString;
            _sqlServerConnection = new SqlConnection(_connectionString);
            _commandTimeoutExecution = commandTimeoutExecution;
            _isTransactionContext = isTransactionContext;
        }

        /// <summary>
        /// The field is assigned before the connection, so it keeps the new value even when the
        /// connection assignment throws and false is returned; a connection built later by the
        /// Connection getter then uses it. SqlConnection rejects a new string while it is open,
        /// which also yields false.
        /// </summary>
        public bool SetConnectionString(string connectionString)
        {
            try
            {
                _connectionString = connectionString;
                _sqlServerConnection.ConnectionString = connectionString;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only a closed connection is opened, and the transaction is begun right after Open, so it
        /// spans every command until CloseConnection or RollBackConnection. On failure the error is
        /// saved, the connection is closed again and false is returned.
        /// </summary>
        public bool OpenConnection(bool isTransactionContext)
        {
            _isTransactionContext = isTransactionContext;

            // Reading Connection first recreates a cleared connection, so the field used below is
            // not null.
            if (Connection.State == ConnectionState.Closed)
            {
                try
                {
                    _sqlServerConnection.Open();

                    if (_isTransactionContext)
                    {
                        _sqlServerTransaction = _sqlServerConnection.BeginTransaction();
                    }
                }
                catch (Exception ex)
                {
                    _lastOpenError = ex;
                    _sqlServerConnection.Close();
                    return false;
                }
            }
            else if (_sqlServerTransaction != null && _sqlServerTransaction.Connection == null && _isTransactionContext)
            {
                // A committed or rolled-back SqlTransaction reports a null Connection; on a
                // still-open connection the finished transaction is disposed and a new one begun.
                _sqlServerTransaction.Dispose();
                _sqlServerTransaction = _sqlServerConnection.BeginTransaction();
            }

            // Also true for an already open connection that needed no new transaction.
            return true;
        }

        /// <summary>
        /// Commits only when the argument says transaction context and a transaction exists;
        /// afterwards the transaction reference is dropped and the connection is closed, disposed
        /// and cleared, so the next use gets a new connection from the Connection getter.
        /// </summary>
        public void CloseConnection(bool isTransactionContext)
        {
            // A commit that fails is rolled back and its error is thrown after the connection is
            // closed. If Rollback also throws, that exception leaves this method and the connection
            // is not closed.
            Exception commitError = null;
            if (_sqlServerConnection?.State == ConnectionState.Open && isTransactionContext && _sqlServerTransaction != null)
            {
                try
                {
                    _sqlServerTransaction.Commit();
                }
                catch (Exception ex)
                {
                    commitError = ex;
                    _sqlServerTransaction.Rollback();
                }
                finally
                {
                    try
                    {
                        _sqlServerTransaction.Dispose();
                    }
                    catch { /* ignored */ }
                }
            }

            _sqlServerTransaction = null;
            ConnectionClose();

            if (commitError != null)
                throw new InvalidOperationException("The transaction could not be committed.", commitError);
        }

        /// <summary>
        /// The finally clears the field even when Close or Dispose throws, so the Connection getter
        /// builds a fresh connection next time; the exception still propagates.
        /// </summary>
        private void ConnectionClose()
        {
            if (_sqlServerConnection == null)
                return;

            try
            {
                if (_sqlServerConnection.State != ConnectionState.Closed)
                    _sqlServerConnection.Close();

                _sqlServerConnection.Dispose();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _sqlServerConnection = null;
            }
        }

        /// <summary>
        /// Unlike CloseConnection, the connection is only closed, not disposed or cleared, so a
        /// later open reuses the same object, and rollback errors are swallowed. The rolled-back
        /// transaction stays in its field until OpenConnection begins a new one on the next open.
        /// </summary>
        public void RollBackConnection(bool isTransactionContext)
        {
            if (_sqlServerConnection?.State == ConnectionState.Open)
            {
                if (isTransactionContext)
                {
                    try
                    {
                        if (_sqlServerTransaction != null)
                            _sqlServerTransaction.Rollback();
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                _sqlServerConnection.Close();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, as SqlCommand.ExecuteScalar does; outside
        /// transaction context the finally closes the connection even when the command throws.
        /// </summary>
        public object ExecuteScalar(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var sqlCommand = LoadSqlServerCommand(commandText, parameters))
                {
                    return sqlCommand.ExecuteScalar();
                }
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(_isTransactionContext);
            }
        }

        /// <summary>
        /// Errors propagate; the command is disposed before the finally closes the connection
        /// outside transaction context.
        /// </summary>
        public void ExecuteNonQuery(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var sqlCommand = LoadSqlServerCommand(commandText, parameters))
                {
                    sqlCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(_isTransactionContext);
            }
        }

        /// <summary>
        /// Every exception, whether from opening, parameter conversion or the SQL itself, becomes a
        /// null return, so null here always means failure; on success Fill adds one DataTable per
        /// result set.
        /// </summary>
        public DataSet ExecuteReader(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var sqlCommand = LoadSqlServerCommand(commandText, parameters))
                {
                    DataSet data = new DataSet();
                    using (SqlDataAdapter da = new SqlDataAdapter(sqlCommand))
                    {
                        // The connection is already open here, so Fill leaves it open and closing
                        // is left to the finally block.
                        da.Fill(data);
                    }
                    return data;
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(_isTransactionContext);
            }
        }

        /// <summary>
        /// Same as ExecuteReader except that exceptions reach the caller once the finally block has
        /// run.
        /// </summary>
        public DataSet ExecuteReaderThrow(string commandText, Dictionary<string, Parameter> parameters = null)
        {
            try
            {
                using (var sqlCommand = LoadSqlServerCommand(commandText, parameters))
                {
                    DataSet data = new DataSet();
                    using (SqlDataAdapter da = new SqlDataAdapter(sqlCommand))
                    {
                        da.Fill(data);
                    }
                    return data;
                }
            }
            finally
            {
                if (!_isTransactionContext)
                    CloseConnection(_isTransactionContext);
            }
        }

        private SqlCommand LoadSqlServerCommand(string commandText, Dictionary<string, Parameter> parameters)
        {
            // Opens on demand. A failed open here throws, carrying the original error.
            if (Connection.State == ConnectionState.Closed && !OpenConnection(_isTransactionContext))
                throw new InvalidOperationException("The connection could not be opened.", _lastOpenError);

            SqlCommand command = new SqlCommand
            {
                CommandText = commandText,
                Connection = Connection,
                CommandTimeout = _commandTimeoutExecution
            };

            // SqlClient requires each command on a connection with a pending local transaction to
            // carry that transaction; outside transaction context none is attached.
            if (_isTransactionContext)
                command.Transaction = _sqlServerTransaction;

            if (parameters != null)
            {
                // Conversion may throw here, before anything is sent to the server.
                var sqlParameters = GetSqlParameters(parameters).ToArray();
                command.Parameters.AddRange(sqlParameters);
            }

            return command;
        }

        /// <summary>
        /// Each entry becomes a SqlParameter named by its key, and its value is parsed from its
        /// ToString text according to DbType. For each handled type a guarded case takes non-null,
        /// non-empty text and the unguarded case after it maps null or empty text to DBNull; text
        /// that does not parse throws. Example: Int32 with "42" gives 42, with "" gives DBNull,
        /// with "4.2" throws.
        /// </summary>
        private IEnumerable<SqlParameter> GetSqlParameters(Dictionary<string, Parameter> parameters)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();

            foreach (KeyValuePair<string, Parameter> parameter in parameters)
            {
                // SqlParameter has no constructor taking a DbType, so this binds to the (name,
                // object) overload; the initializer clears that value, and the value assigned
                // below decides the parameter's inferred type.
                SqlParameter currentSqlParameter = new SqlParameter(parameter.Key, parameter.Value.DbType) { Value = null };

                if (parameter.Value != null)
                {
                    switch (parameter.Value.DbType)
                    {
                        // Parsed with the current culture's number format; "3.5" gives 3.5 where
                        // the decimal separator is a period.
                        case DbType.Double
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (double.TryParse(parameter.Value.Value.ToString(), out double doubleResult))
                                currentSqlParameter.Value = doubleResult;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Double:
                            currentSqlParameter.Value = DBNull.Value;
                            break;

                        // Accepts true or false in any letter case, as bool.TryParse does, or the
                        // text 0 or 1 with surrounding spaces; " 1 " gives true and "yes" throws.
                        case DbType.Boolean
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (bool.TryParse(parameter.Value.Value.ToString(), out bool boolResult))
                            {
                                currentSqlParameter.Value = boolResult;
                                break;
                            }

                            if (parameter.Value.Value.ToString().Trim() == "0")
                            {
                                currentSqlParameter.Value = false;
                                break;
                            }

                            if (parameter.Value.Value.ToString().Trim() == "1")
                            {
                                currentSqlParameter.Value = true;
                                break;
                            }

                            ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Boolean:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        // Date, DateTime and DateTime2 share one parse under the current culture's
                        // rules, each producing a DateTime.
                        case DbType.Date or DbType.DateTime or DbType.DateTime2
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (DateTime.TryParse(parameter.Value.Value.ToString(), out DateTime dateResult))
                                currentSqlParameter.Value = dateResult;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Date or DbType.DateTime or DbType.DateTime2:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        // The text must parse as a decimal, but the original object is stored
                        // rather than the parsed value, so its own type decides how it is sent.
                        case DbType.Decimal
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (decimal.TryParse(parameter.Value.Value.ToString(), out decimal _))
                                currentSqlParameter.Value = parameter.Value.Value;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Decimal:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        // Text outside the short range, such as "40000", fails TryParse and
                        // throws.
                        case DbType.Int16
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (short.TryParse(parameter.Value.Value.ToString(), out short shortResult))
                                currentSqlParameter.Value = shortResult;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Int16:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        case DbType.Int32
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (int.TryParse(parameter.Value.Value.ToString(), out int intResult))
                                currentSqlParameter.Value = intResult;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Int32:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        case DbType.Int64
                            when parameter.Value.Value != null &&
                                 !string.IsNullOrEmpty((parameter.Value.Value).ToString()):
                            if (long.TryParse(parameter.Value.Value.ToString(), out long longResult))
                                currentSqlParameter.Value = longResult;
                            else
                                ThrowParameterErrorMessage(parameter);
                            break;

                        case DbType.Int64:
                            currentSqlParameter.Value = DBNull.Value;
                            break;
                        // Other DbTypes, such as String or Guid, pass their value through
                        // unchanged, with null becoming DBNull.
                        default:
                            currentSqlParameter.Value = parameter.Value.Value ?? DBNull.Value;
                            break;
                    }
                }
                else
                    currentSqlParameter.Value = DBNull.Value;

                // A parameter still holding null after the switch is rejected with the conversion
                // error.
                if (currentSqlParameter.Value != null)
                    sqlParameters.Add(currentSqlParameter);
                else
                    ThrowParameterErrorMessage(parameter);
            }

            return sqlParameters;
        }

        /// <summary>
        /// Always throws a plain Exception whose message names the key, the raw value and the
        /// DbType, so the break statements after its calls are never reached.
        /// </summary>
        private void ThrowParameterErrorMessage(KeyValuePair<string, Parameter> parameter) => throw new Exception($"O parâmetro: '{parameter.Key}', possui valor: '{parameter.Value.Value}' e não pode ser convertido no seu tipo: '{parameter.Value.DbType}'");
    }
}
