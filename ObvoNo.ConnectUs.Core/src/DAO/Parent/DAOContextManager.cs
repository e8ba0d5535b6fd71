/*
 * Keeps one registry of named database contexts and forwards each command to the provider object
 * stored under a name. CreateContext or OpenConnection must register a name before the other calls
 * find anything under it. Every read or write of the registry takes SyncRoot, but the provider
 * object is used after the lock is released. The Get*Value helpers are separate from the registry:
 * they read a DataRow cell and turn DBNull or a failed conversion into the caller's default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using ObvoNo.ConnectUs.Core.DAO.Parent.Child;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Parent
{
    /// <summary>
    /// Singleton that keeps named database contexts and forwards commands to the provider object
    /// for a name. Unknown names usually yield null, -1, an empty array or no action instead of an
    /// error.
    /// </summary>
    public class DAOContextManager
    {
        /// <summary>
        /// Guards both the lazy creation of the singleton and every access to the context
        /// dictionaries.
        /// </summary>
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Volatile because Instance reads the field again after leaving the lock.
        /// </summary>
        private static volatile DAOContextManager _instance;
        private static IDictionary<string, BaseProviderDAO> _webContexts;

        /// <summary>
        /// ThreadStatic gives each thread its own copy of the field, starting null, so the Contexts
        /// getter creates it lazily rather than relying on an initializer.
        /// </summary>
        [ThreadStatic()]
        private static IDictionary<string, BaseProviderDAO> _windowsContexts;
        /// <summary>
        /// In a web host all requests share one dictionary; otherwise each thread has its own, so a
        /// context created on one thread is not seen on another.
        /// </summary>
        private static IDictionary<string, BaseProviderDAO> Contexts
        {
            get
            {
                // AppDomainAppId is non-null only inside an ASP.NET application domain, so this
                // test picks the shared web dictionary over the per-thread one.
                if (HttpRuntime.AppDomainAppId != null)
                {
                    // The web dictionary is created without a lock of its own; every caller holds
                    // SyncRoot.
                    if (_webContexts == null)
                    {
                        _webContexts = new Dictionary<string, BaseProviderDAO>();
                    }
                    return _webContexts;
                }

                if (_windowsContexts == null)
                {
                    _windowsContexts = new Dictionary<string, BaseProviderDAO>();
                }
                return _windowsContexts;
            }
        }
        public static DAOContextManager Instance
        {
            get
            {
                // The lock is taken on every access, not only the first, so the null check and the
                // creation cannot interleave between threads.
                lock (SyncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new DAOContextManager();
                    }
                }

                return _instance;
            }
        }
        /// <summary>
        /// Adding an existing name or an empty connection string does nothing, so the first
        /// registration for a name wins.
        /// </summary>
        public void CreateContext(string contextName, DbProviderTypeEnum dbProviderTypeEnum, string connectionString, bool isTransactionContext = false, int commandTimeoutExecution = 0)
        {
            lock (SyncRoot)
            {
                if (Contexts.ContainsKey(contextName) || string.IsNullOrEmpty(connectionString)) return;
                // The provider object is built inside the same lock as the existence check, so two
                // threads registering one name cannot both add it.
                var daoContextVO = PopulateDAOContextVO(dbProviderTypeEnum, connectionString, isTransactionContext, commandTimeoutExecution);
                Contexts.Add(contextName, daoContextVO);
            }
        }
        /// <summary>
        /// Maps the provider enum to its DAO class and passes the connection string, command
        /// timeout and transaction flag unchanged to every branch.
        /// </summary>
        private BaseProviderDAO PopulateDAOContextVO(DbProviderTypeEnum dbProviderTypeEnum, string connectionString, bool isTransactionContext, int commandTimeoutExecution)
        {
            switch (dbProviderTypeEnum)
            {
                case DbProviderTypeEnum.Oracle:
                    {
                        return new OracleDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                case DbProviderTypeEnum.DB2:
                    {
                        return new DB2DAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                case DbProviderTypeEnum.PostgreSQL:
                    {
                        return new PostgreSQLDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                case DbProviderTypeEnum.SqLite:
                    {
                        return new SqLiteDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                case DbProviderTypeEnum.MySql:
                    {
                        // MySQL connections get "Convert Zero Datetime=True" unless already
                        // present, so zero dates read as DateTime values instead of failing. For
                        // "Server=x" the result is "Server=x;Convert Zero Datetime=True;".
                        if (!connectionString.ToUpper().Contains("CONVERT ZERO DATETIME"))
                        {
                            // Trimming first means "Server=x; " becomes "Server=x;" and passes the
                            // semicolon test, instead of gaining a second separator after the
                            // space.
                            connectionString = connectionString.Trim();
                            if (!connectionString.EndsWith(";", StringComparison.Ordinal))
                                connectionString = connectionString + ';';
                            connectionString = connectionString + "Convert Zero Datetime=True;";
                        }
                        return new MySQLDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                case DbProviderTypeEnum.Firebird:
                    {
                        return new FirebirdDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
                // Any provider value not listed falls back to SQL Server.
                default:
                    {
                        return new SqlServerDAO(connectionString, commandTimeoutExecution, isTransactionContext);
                    }
            }
        }
        /// <summary>
        /// Only the lookup is locked; the returned provider object is then used by the caller
        /// without the lock held.
        /// </summary>
        private static bool TryGetContext(string contextName, out BaseProviderDAO cManager)
        {
            lock (SyncRoot)
            {
                return Contexts.TryGetValue(contextName, out cManager);
            }
        }
        public object ExecuteScalar(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // A missing context and a command that yields null both return null here, unlike the
            // ExecuteQuery overload below.
            if (TryGetContext(contextName, out var cManager))
                return cManager?.ExecuteScalar(commandText, parameters);

            return null;
        }
        public void ExecuteNonQuery(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // An unknown context name is ignored silently and the command is not run.
            if (TryGetContext(contextName, out var cManager))
                cManager?.ExecuteNonQuery(commandText, parameters);
        }

        /// <summary>
        /// Returns -1 when the context is missing, so callers can tell it apart from a null result.
        /// </summary>
        public object ExecuteQuery(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // This single-parameter-set overload calls the provider's ScalarExecute and returns
            // its value.
            if (TryGetContext(contextName, out var cManager) && cManager != null)
                return cManager.ScalarExecute(commandText, parameters);
            return -1;
        }
        public void ExecuteQuery(string contextName, string commandText, List<Dictionary<string, ParameterDBVO>> parameters)
        {
            // Runs the command through the provider with the list of parameter sets and returns
            // nothing; an unknown name does nothing.
            if (TryGetContext(contextName, out var cManager) && cManager != null)
                cManager.ExecuteQuery(commandText, parameters);
        }

        /// <summary>
        /// Swallows every exception and returns null; use ExecuteReaderThrow to see errors.
        /// </summary>
        public DataSet ExecuteReader(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                if (TryGetContext(contextName, out var cManager))
                    return cManager != null ? cManager.ExecuteReader(commandText, parameters) : null;
            }
            catch { }

            return null;
        }
        public DataSet ExecuteReaderThrow(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // Unlike ExecuteReader, exceptions from the provider propagate; only a missing context
            // yields null.
            if (TryGetContext(contextName, out var cManager))
            {
                if (cManager == null) return null;
                return cManager.ExecuteReaderThrow(commandText, parameters);
            }
            return null;
        }
        public string ExecuteXmlThrow(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            // CloseConnection is passed so the provider's connection closes once the XML has been
            // read.
            if (TryGetContext(contextName, out var cManager))
                return cManager?.ExecuteXmlThrow(commandText, parameters, CommandBehavior.CloseConnection);
            return null;
        }
        public IDataReader LazyReader(
            string contextName,
            string commandText,
            Dictionary<string, ParameterDBVO> parameters = null,
            CommandBehavior behavior = CommandBehavior.Default)
        {
            // The caller owns the returned reader and must dispose it; passing
            // CommandBehavior.CloseConnection makes disposing it close the connection too.
            if (TryGetContext(contextName, out var cManager))
                return cManager?.LazyReader(commandText, parameters, behavior);
            return null;
        }

        /// <summary>
        /// Creates the context on first use when a connection string is given; a missing context
        /// with no string throws. Open failures return false instead of throwing.
        /// </summary>
        public bool OpenConnection(string contextName, DbProviderTypeEnum dbProviderTypeEnum, string connectionString = "", bool isTransactionContext = false)
        {
            // When the name is already registered, connectionString and dbProviderTypeEnum are
            // ignored and the existing context is opened.
            if (!TryGetContext(contextName, out var cManager))
            {
                if (!string.IsNullOrEmpty(connectionString))
                {
                    CreateContext(contextName, dbProviderTypeEnum, connectionString, isTransactionContext);
                }
                else
                {
                    throw new Exception("A connectionString não foi informada");
                }
                // CreateContext may skip adding the entry, so this lookup throws if nothing was
                // added for the name.
                lock (SyncRoot)
                {
                    cManager = Contexts[contextName];
                }
            }
            try
            {
                // Returns the provider's own open result; any exception it throws becomes false.
                return cManager != null && cManager.OpenConnection();
            }
            catch (Exception)
            {
                return false;
            }
        }
        public void CloseConnection(string contextName)
        {
            // Closing leaves the context registered, so a later OpenConnection with the same name
            // reuses it.
            if (TryGetContext(contextName, out var cManager) && cManager != null)
                cManager.CloseConnection();
        }

        public void RollBackConnection(string contextName)
        {
            if (TryGetContext(contextName, out var cManager) && cManager != null)
                cManager.RollBackConnection();
        }

        public string[] GetColumnsName(string contextName, string commandText)
        {
            // SchemaOnly asks the provider for column metadata, so the names come back without
            // reading data rows.
            if (TryGetContext(contextName, out var cManager) && cManager != null)
                return cManager.GetColumnsName(commandText, CommandBehavior.SchemaOnly);
            return new string[0];
        }

        /// <summary>
        /// The row readers return defaultValue for DBNull or failed conversion; a missing column
        /// still throws from the indexer.
        /// </summary>
        public string GetStringValue(DataRow currentRow, string collumnName, string defaultValue = "")
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            if (objectValue is string)
                return objectValue as string;

            try
            {
                // Any other type goes through ToString, so an int cell 42 returns "42".
                return currentRow[collumnName].ToString();
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        public char GetCharValue(DataRow currentRow, string collumnName, char defaultValue = '\0')
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            if (objectValue is char)
                return (char)objectValue;
            try
            {
                // A string cell "A" converts to 'A'; "AB" throws inside Convert.ToChar and returns
                // the default.
                return Convert.ToChar(currentRow[collumnName]);
            }
            catch
            {
                return defaultValue;
            }
        }
        public int GetIntValue(DataRow currentRow, string collumnName, int defaultValue = -1)
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            if (objectValue is int)
                return (int)objectValue;
            try
            {
                // A decimal 3.6 rounds to 4, while a long larger than int.MaxValue overflows and
                // returns the default.
                return Convert.ToInt32(currentRow[collumnName]);
            }
            catch
            {
                return defaultValue;
            }
        }
        public long GetLongValue(DataRow currentRow, string collumnName, long defaultValue = -1)
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            // A boxed int is not a long, so an int cell 7 fails this test and reaches
            // Convert.ToInt64, which returns 7.
            if (objectValue is long)
                return (long)objectValue;
            try
            {
                return Convert.ToInt64(currentRow[collumnName]);
            }
            catch
            {
                return defaultValue;
            }
        }
        public DateTime GetDateTimeValue(DataRow currentRow, string collumnName, DateTime defaultValue = new DateTime())
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            if (objectValue is DateTime)
                return (DateTime)objectValue;
            try
            {
                // String cells are parsed with the current culture, so the same text can read
                // differently on another machine or fail and return the default.
                return Convert.ToDateTime(currentRow[collumnName]);
            }
            catch
            {
                return defaultValue;
            }
        }
        public bool GetBoolValue(DataRow currentRow, string collumnName, bool defaultValue = false)
        {
            var objectValue = currentRow[collumnName];
            if (objectValue == DBNull.Value) return defaultValue;
            if (objectValue is bool)
                return (bool)objectValue;
            try
            {
                // Text "1"/"0" and "true"/"false" in any case are accepted before
                // Convert.ToBoolean, so numeric-string flags read correctly.
                switch (objectValue.ToString()?.ToLower())
                {
                    case "true":
                        return true;
                    case "1":
                        return true;
                    case "0":
                        return false;
                    case "false":
                        return false;
                    default:
                        return Convert.ToBoolean(objectValue);
                }
            }
            catch
            {
                return defaultValue;
            }
        }



    }
}
