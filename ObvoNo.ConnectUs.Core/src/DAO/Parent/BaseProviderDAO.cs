/*
 * Supplies the connection, transaction and command plumbing shared by the provider DAOs. The
 * non-generic base holds the connection string, command timeout, transaction flag and current
 * transaction. It also converts parameter values and runs commands through the abstract
 * LoadCommand. The generic subclass creates a TConnection on demand, opens it in LoadCommand and
 * binds each command to it and to the transaction. Without a transaction context, most execute
 * methods close the connection in a finally block, so each call opens a new one. With a
 * transaction context, the connection and transaction stay open until CloseConnection commits or
 * RollBackConnection rolls back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Parent
{
    /// <summary>
    /// A baseClass that implements basic stuff for access Common data layer.
    /// </summary>
    /// <typeparam name="TConnection">The type of DBConnection.</typeparam>
    /// <typeparam name="TCommand">The type of the Command.</typeparam>
    /// <typeparam name="TDataAdapter">The type of the Data Adapter.</typeparam>
    public abstract class BaseProviderDAO<TConnection, TCommand, TDataAdapter> : BaseProviderDAO
        where TConnection : DbConnection, new()
        where TCommand : DbCommand, new()
        where TDataAdapter : DbDataAdapter, new()
    {
        /// <summary>
        /// Null until first use and again after ConnectionClose; the Connection getter recreates
        /// it.
        /// </summary>
        protected TConnection _connection;
        /// <summary>
        /// Creates an unopened connection from the stored connection string whenever the field is
        /// null; opening happens in OpenConnection.
        /// </summary>
        protected virtual TConnection Connection
        {
            get
            {
                if (this._connection == null)
                {
                    this._connection = new TConnection();
                    this._connection.ConnectionString = this._connectionString;
                }

                return this._connection;
            }
        }

        /// <summary>
        /// A base method for base data access class.
        /// </summary>
        /// <param name="connectionString">The connection String.</param>
        /// <param name="commandTimeoutExecution">Sets time in seconds for try execute SQL command until init a Exception.</param>
        public BaseProviderDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
            : base(connectionString, commandTimeoutExecution, isTransactionContext)
        {
        }

        /// <summary>
        /// Closes a connection still held at finalization and discards any exception, since nothing
        /// can handle it here.
        /// </summary>
        ~BaseProviderDAO()
        {
            try
            {
                if (this._connection != null)
                    this.CloseConnection();
            }
            catch
            {

            }
        }

        #region Override methods

        /// <summary>
        /// Open a database connection.
        /// </summary>
        public override bool OpenConnection()
        {
            // On a closed connection it opens it and, in a transaction context, starts a
            // transaction. On an open connection whose transaction has a null Connection (a
            // completed transaction reports null), it replaces the transaction so later commands
            // still run inside one. It returns true on every path that does not throw.
            if (this.Connection.State == ConnectionState.Closed)
            {
                // The field is used directly because the Connection getter above has just ensured
                // it is set.
                this._connection.Open();

                if (this._isTransactionContext)
                    this._transaction = this._connection.BeginTransaction();
            }
            else if (this._transaction != null && this._transaction.Connection == null && this._isTransactionContext)
            {
                this._transaction.Dispose();
                this._transaction = this._connection.BeginTransaction();
            }

            return true;
        }

        /// <summary>
        /// Close a connection if it exists.
        /// </summary>
        public override void CloseConnection()
        {
            // Commits only when the connection is open, the instance is transactional and a
            // transaction exists. A failed commit tries a rollback, ignores any error from it and
            // rethrows the commit error. In every case the transaction is disposed and the
            // connection closed.
            if (this._connection?.State == ConnectionState.Open && this._isTransactionContext && this._transaction != null)
            {
                try
                {
                    this._transaction.Commit();
                }
                catch (Exception)
                {
                    try
                    {
                        this._transaction.Rollback();
                    }
                    catch
                    {
                    }
                    throw;
                }
                finally
                {
                    try
                    {
                        this._transaction.Dispose();
                    }
                    catch
                    {
                    }
                    this._transaction = null;
                    this.ConnectionClose();
                }
            }

            // Reached whenever no commit was attempted; after a commit, ConnectionClose returns at
            // once because the field is already null.
            this._transaction = null;
            this.ConnectionClose();
        }

        /// <summary>
        /// Rollback and dispose errors are swallowed, so the connection is always closed and the
        /// transaction cleared.
        /// </summary>
        public override void RollBackConnection()
        {
            if (this._connection?.State == ConnectionState.Open && this._isTransactionContext && this._transaction != null)
            {
                try
                {
                    this._transaction.Rollback();
                }
                catch
                {

                }
                finally
                {
                    try
                    {
                        this._transaction.Dispose();
                    }
                    catch
                    {
                    }
                }
            }

            this._transaction = null;
            this.ConnectionClose();
        }

        /// <summary>
        /// Returns a System.Data.DataSet that uses the System.Data.Common.DbDataReader.
        /// </summary>
        /// <param name="commandText">The selection command.</param>
        /// <param name="parameters">The parameters of the command.</param>
        /// <returns>System.Data.DataSet</returns>
        public override DataSet ExecuteReader(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Same as ExecuteReaderThrow, except that any exception becomes a null result, so
            // callers must check for null.
            try
            {
                return this.ExecuteReaderThrow(commandText, parameters);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fills a DataSet, one DataTable per result set. When the instance is not transactional,
        /// the connection is closed before returning, and the DataSet is still usable because it
        /// holds copies of the rows.
        /// </summary>
        public override DataSet ExecuteReaderThrow(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                using (var cmd = this.LoadCommand(commandText, parameters))
                {
                    DataSet _tables = new DataSet();
                    using (var dataAdapter = new TDataAdapter())
                    {
                        dataAdapter.SelectCommand = cmd;
                        dataAdapter.Fill(_tables);
                    }

                    return _tables;
                }
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Returns a System.Data.Common.DBCommand loaded with all parameters.
        /// </summary>
        /// <param name="commandText">The command text to execute.</param>
        /// <param name="parameters">The parameters of the command.</param>
        /// <returns>System.Data.Common.DBCommand</returns>
        protected override DbCommand LoadCommand(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Every execute method goes through here, so this is where a closed or new connection
            // gets opened.
            if (this.Connection.State == ConnectionState.Closed)
                this.OpenConnection();

            var _dbCommand = new TCommand();
            _dbCommand.Connection = this.Connection;
            _dbCommand.CommandTimeout = this._commandTimeoutExecution;
            _dbCommand.CommandText = commandText;
            // The command joins the current transaction only in a transaction context.
            if (this._isTransactionContext)
                _dbCommand.Transaction = this._transaction;

            // Dictionary keys become parameter names; SetParameter converts each value, and the
            // Output flag switches the direction.
            if (parameters != null)
                foreach (var pv in parameters)
                {
                    var para = this.SetParameter(pv.Key, pv.Value, _dbCommand);
                    if (pv.Value.Output)
                        para.Direction = ParameterDirection.Output;

                    _dbCommand.Parameters.Add(para);
                }

            return _dbCommand;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Closes and disposes the connection, then clears the field even if closing throws, so the
        /// next use builds a new connection.
        /// </summary>
        public void ConnectionClose()
        {
            if (this._connection == null)
                return;

            try
            {
                if (this._connection.State != ConnectionState.Closed)
                    this._connection.Close();

                this._connection.Dispose();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this._connection = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// A base class that implements basic stuff for access Common data layer.
    /// </summary>
    public abstract class BaseProviderDAO
    {
        #region Internal Variables

        /// <summary>
        /// The connection string.
        /// </summary>
        protected string _connectionString;

        /// <summary>
        /// Set only in a transaction context, by OpenConnection, and cleared by CloseConnection and
        /// RollBackConnection.
        /// </summary>
        protected DbTransaction _transaction;
        /// <summary>
        /// Timeout in seconds copied onto each command in LoadCommand.
        /// </summary>
        protected readonly int _commandTimeoutExecution;
        /// <summary>
        /// Decides whether execute methods close the connection after each call and whether
        /// OpenConnection starts a transaction.
        /// </summary>
        protected bool _isTransactionContext;
        #endregion

        #region Public methods
        /// <summary>
        /// A base data access class for base access used by Common data layer.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="isTransactionContext"></param>
        public BaseProviderDAO(string connectionString, int commandTimeoutExecution, bool isTransactionContext = false)
        {
            this._connectionString = connectionString;
            this._commandTimeoutExecution = commandTimeoutExecution;
            this._isTransactionContext = isTransactionContext;
        }

        /// <summary>
        /// Runs after the derived finalizer; it disposes any remaining transaction and drops the
        /// references.
        /// </summary>
        ~BaseProviderDAO()
        {
            try
            {
                this._transaction?.Dispose();
            }
            catch
            {
            }

            this._connectionString = null;
            this._transaction = null;
        }

        public abstract DataSet ExecuteReader(string commandText, Dictionary<string, ParameterDBVO> parameters = null);
        public abstract DataSet ExecuteReaderThrow(string commandText, Dictionary<string, ParameterDBVO> parameters = null);
        public abstract void CloseConnection();
        public abstract bool OpenConnection();
        public abstract void RollBackConnection();
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns a System.Data.Common.DbCommand loaded with all parameters.
        /// </summary>
        /// <returns>System.Data.Common.DbCommand</returns>
        protected abstract DbCommand LoadCommand(string commandText, Dictionary<string, ParameterDBVO> parameters = null);

        /// <summary>
        /// Returns a instance of System.Data.Common.DbParameter.
        /// </summary>
        /// <returns>System.Data.Common.DbParameter</returns>
        protected virtual DbParameter SetParameter(string parameterName, ParameterDBVO parameterVO, DbCommand command)
        {
            // The parameter comes from the command, so its type matches the provider, and its
            // value is converted by GetValueParameter.
            DbParameter p = command.CreateParameter();
            p.DbType = parameterVO.DbType;
            p.ParameterName = parameterName;
            p.Value = this.GetValueParameter(parameterName, parameterVO);
            return p;
        }
        /// <summary>
        /// Returns a value of parameter with convertion.
        /// </summary>
        protected virtual object GetValueParameter(string parameterName, ParameterDBVO parameterVO)
        {
            // A null descriptor or null value gives DBNull.Value. Otherwise the trimmed text form
            // is parsed into the declared DbType with the current culture, so for example "1,5" as
            // Decimal depends on that culture's decimal separator. Text that does not parse
            // throws.
            if (parameterVO != null && parameterVO.Value != null)
            {

                string strPara = parameterVO.Value.ToString().Trim();

                switch (parameterVO.DbType)
                {
                    case DbType.Boolean:
                        bool boolPara;
                        if (bool.TryParse(strPara, out boolPara))
                            return boolPara;
                        // Only the first character is checked, so "1" and "10" both give true. An
                        // empty or all-blank value throws IndexOutOfRangeException here, because
                        // indexing an empty string is out of range.
                        switch (strPara[0])
                        {
                            case '0':
                                return false;
                            case '1':
                                return true;
                        }

                        // ThrowParameterErrorMessage always throws, so this break and the ones
                        // like it are never reached.
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    case DbType.Date:
                    case DbType.DateTime:
                    case DbType.DateTime2:
                        DateTime dtPara;
                        if (DateTime.TryParse(strPara, out dtPara))
                            return dtPara;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    case DbType.Decimal:
                        decimal decPara;
                        if (decimal.TryParse(strPara, out decPara))
                            return decPara;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    case DbType.Double:
                        double doublePara;
                        if (double.TryParse(strPara, out doublePara))
                            return doublePara;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    // Values outside the short range, such as 40000, fail to parse and throw.
                    case DbType.Int16:
                        short shortPara;
                        if (short.TryParse(strPara, out shortPara))
                            return shortPara;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    case DbType.Int32:
                        int int32Para;
                        if (int.TryParse(strPara, out int32Para))
                            return int32Para;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    case DbType.Int64:
                        long int64Para;
                        if (long.TryParse(strPara, out int64Para))
                            return int64Para;
                        this.ThrowParameterErrorMessage(parameterName, strPara, parameterVO.DbType);
                        break;
                    // Types not listed keep the original object rather than the trimmed text, so a
                    // string keeps its surrounding spaces.
                    default:
                        return parameterVO?.Value;
                }
            }
            // DBNull.Value is the ADO.NET marker that sends SQL NULL.
            return DBNull.Value;
        }

        /// <summary>
        /// Returns a value of first result of query.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="parameters">The select command parameters.</param>
        /// <returns>System.Object</returns>
        public virtual object ExecuteScalar(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Returns the first column of the first row, and closes the connection afterwards
            // unless the instance is transactional.
            try
            {
                using (var _cmd = LoadCommand(commandText, parameters))
                    return _cmd.ExecuteScalar();
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Returns a value of first result of query.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="parameters">The select command parameters.</param>
        /// <returns>System.Object</returns>
        public virtual object ScalarExecute(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Unlike ExecuteScalar, it never closes the connection, so the caller must call
            // CloseConnection or RollBackConnection.
            using (var _cmd = LoadCommand(commandText, parameters))
                return _cmd.ExecuteScalar();
        }


        /// <summary>
        /// Executes a DbCommand that returns no resultset against the database.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="parameters">The select command parameters.</param>
        public virtual void ExecuteQuery(string commandText, List<Dictionary<string, ParameterDBVO>> parameters)
        {
            // With no parameter sets it returns before any connection is opened. The first set
            // defines the command's parameters, including their DbType and direction. Each later
            // set only rebinds values by parameter name. Names missing from a later set become
            // DBNull, and extra keys in it are ignored. The connection is left open.
            if (parameters.Count == 0) return;
            using (DbCommand _cmd = this.LoadCommand(commandText, parameters[0]))
            {
                _cmd.ExecuteNonQuery();

                var count = parameters.Count;
                for (var n = 1; n < count; n++)
                {
                    var pd = parameters[n];
                    foreach (DbParameter pv in _cmd.Parameters)
                        pv.Value = pd.TryGetValue(pv.ParameterName, out ParameterDBVO val) ? this.GetValueParameter(pv.ParameterName, val) : DBNull.Value;
                    _cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Executes a DbCommand that returns no resultset against the database.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="parameters">The select command parameters.</param>
        public void ExecuteNonQuery(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Runs the command without returning anything and closes the connection afterwards
            // unless the instance is transactional.
            try
            {
                using (DbCommand _cmd = this.LoadCommand(commandText, parameters))
                    _cmd.ExecuteNonQuery();
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Executes a DbCommand that returns no resultset against the database.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="parameters">The select command parameters.</param>
        /// <returns>Returns the count of affected lines by query.</returns>
        public int ExecuteQuery(string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Returns the provider's affected-row count, which ADO.NET reports as -1 for
            // statements that change no rows, such as a SELECT.
            try
            {
                using (DbCommand _cmd = this.LoadCommand(commandText, parameters))
                    return _cmd.ExecuteNonQuery();
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Writes every row as a Table element inside NewDataSet, with one element per column. An
        /// unnamed column at index 0 becomes Column1. Names are encoded, so a space becomes
        /// _x0020_. Values have XML special characters escaped, DBNull becomes empty text and
        /// DateTime uses the sortable yyyy-MM-ddTHH:mm:ss format.
        /// </summary>
        private string LoadDataBaseXmlContent(IDataReader reader)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder("<NewDataSet>");
            int length = strBuilder.Length;

            string[][] values = new string[reader.FieldCount][];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnName = reader.GetName(i);
                if (string.IsNullOrEmpty(columnName))
                {
                    columnName = "Column" + (i + 1).ToString();
                }
                columnName = System.Xml.XmlConvert.EncodeLocalName(columnName);
                values[i] = new string[] { "<" + columnName + ">", "</" + columnName + ">" };
            }

            while (reader.Read())
            {
                strBuilder.Append("<Table>");
                for (int i = 0; i < values.Length; i++)
                {
                    string[] v = values[i];
                    object value = reader.GetValue(i);
                    if (value is DateTime)
                    {
                        value = ((DateTime)value).ToString("s");
                    }
                    strBuilder.Append(v[0]).Append(System.Security.SecurityElement.Escape(Convert.ToString(value))).Append(v[1]);
                }
                strBuilder.Append("</Table>");
            }

            // The builder starts with 12 characters, so an unchanged length means no rows were
            // read and null is returned.
            if (length == strBuilder.Length)
            {
                return null;
            }
            else
            {
                strBuilder.Append("</NewDataSet>");
                return strBuilder.ToString();
            }
        }

        /// <summary>
        /// Returns the columns name of select query.
        /// </summary>
        /// <param name="commandText">The select command text.</param>
        /// <param name="behavior">The System.Data.CommandBehavior.</param>
        /// <returns></returns>
        public virtual string[] GetColumnsName(string commandText, CommandBehavior behavior = CommandBehavior.SchemaOnly)
        {
            // With the default SchemaOnly behavior no rows are read; the names come back in column
            // order.
            try
            {
                using (DbCommand cmd = this.LoadCommand(commandText, null))
                using (DbDataReader reader = cmd.ExecuteReader(behavior))
                {
                    string[] columns = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                        columns[i] = reader.GetName(i);

                    return columns;
                }
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Returns the XML built by LoadDataBaseXmlContent, or null when there are no rows, and
        /// closes the connection unless the instance is transactional.
        /// </summary>
        public string ExecuteXmlThrow(string commandText, Dictionary<string, ParameterDBVO> parameters = null, CommandBehavior behavior = CommandBehavior.CloseConnection)
        {
            try
            {
                if (this._isTransactionContext)
                    behavior = CommandBehavior.Default;

                using (DbCommand cmd = this.LoadCommand(commandText, parameters))
                using (DbDataReader reader = cmd.ExecuteReader())
                    return this.LoadDataBaseXmlContent(reader);
            }
            finally
            {
                if (!this._isTransactionContext)
                {
                    this.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Returns an open reader that the caller must dispose. Outside a transaction,
        /// CloseConnection behavior closes the connection along with the reader. Inside one,
        /// Default behavior keeps the connection open for the transaction's later commands.
        /// </summary>
        public IDataReader LazyReader(string commandText, Dictionary<string, ParameterDBVO> parameters = null, CommandBehavior behavior = CommandBehavior.CloseConnection)
        {
            if (this._isTransactionContext)
            {
                behavior = CommandBehavior.Default;
            }
            return this.LoadCommand(commandText, parameters).ExecuteReader(behavior);
        }
        /// <summary>
        /// Always throws a general Exception naming the parameter, its value and the target type.
        /// </summary>
        protected void ThrowParameterErrorMessage(string parameterName, object value, System.Data.DbType type)
        {
            throw new Exception($"O parâmetro: '{parameterName}', possui valor: '{value}' e não pode ser convertido no seu tipo: '{type}'");
        }

        #endregion
    }




}
