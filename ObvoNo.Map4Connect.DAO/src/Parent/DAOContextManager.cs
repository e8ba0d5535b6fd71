/*
 * Keeps a process-wide registry of named database contexts, reached through the lazily created
 * Instance singleton. Each name maps to a DAOContextVO holding one DAO for its provider, so every
 * caller using a name shares that DAO's connection and transaction. Callers register a context
 * with CreateContext, or with OpenConnection given a connection string. They then run commands
 * through the Execute methods, which dispatch on the stored provider, and end a transactional unit
 * with CloseConnection to commit or with RollBackConnection. The Get*Value helpers read typed
 * columns from the returned rows, falling back to a default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ObvoNo.Map4Connect.DAO.Model;
using ObvoNo.Map4Connect.DAO.Parent.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;

namespace ObvoNo.Map4Connect.DAO.Parent
{
    public class DAOContextManager
    {
        /// <summary>
        /// Volatile so a thread that sees a non-null reference outside the lock also sees a fully
        /// built instance.
        /// </summary>
        private static volatile DAOContextManager _instance;
        private static readonly object SyncRoot = new Object();

        /// <summary>
        /// Keyed by context name; entries are added here but never removed or replaced.
        /// </summary>
        private readonly IDictionary<string, DAOContextVO> _contexts;

        private DAOContextManager()
        {
            _contexts = new Dictionary<string, DAOContextVO>();
        }

        public static DAOContextManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                            if (_instance == null)
                            {
                                _instance = new DAOContextManager();
                            }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// A name already registered is ignored, so the first call's provider, connection string,
        /// transaction flag and timeout stay in force.
        /// </summary>
        public void CreateContext(string contextName, DbProviderTypeEnum dbProviderTypeEnum, string connectionString, bool isTransactionContext = false, int commandTimeoutExecution = 0)
        {
            if (!_contexts.ContainsKey(contextName))
            {
                DAOContextVO contextVO = PopulateDAOContextVO(dbProviderTypeEnum, connectionString, isTransactionContext, commandTimeoutExecution);

                if (!_contexts.ContainsKey(contextName))
                {
                    _contexts.Add(contextName, contextVO);
                }
            }
        }

        private DAOContextVO PopulateDAOContextVO(DbProviderTypeEnum dbProviderTypeEnum, string connectionString, bool isTransactionContext, int commandTimeoutExecution)
        {
            // A timeout of zero or below becomes 60000, which SqlServerDAO passes to
            // SqlCommand.CommandTimeout in seconds; 0 gives 60000 and 30 stays 30.
            DAOContextVO contextVO = new DAOContextVO
            {
                CommandTimeoutExecution = commandTimeoutExecution > 0 ? commandTimeoutExecution : 60000,
                IsTransactionContext = isTransactionContext,
                DBProvider = dbProviderTypeEnum
            };

            // SqlServer and PostgreSQL get a DAO; any other provider leaves both null.
            if (dbProviderTypeEnum == DbProviderTypeEnum.SqlServer)
                contextVO.SqlServerDAO = new SqlServerDAO(connectionString, contextVO.CommandTimeoutExecution, contextVO.IsTransactionContext);
            else if (dbProviderTypeEnum == DbProviderTypeEnum.PostgreSQL)
                contextVO.PostgreSqlDAO = new PostgreSqlDAO(connectionString, contextVO.CommandTimeoutExecution, contextVO.IsTransactionContext);

            return contextVO;
        }

        /// <summary>
        /// Returns false when the name is unknown or the provider is neither SqlServer nor PostgreSQL.
        /// </summary>
        public bool SetContextConnectionString(string contextName, DbProviderTypeEnum dbProviderTypeEnum, string connectionString)
        {
            if (_contexts.ContainsKey(contextName))
            {
                DAOContextVO contextVO = _contexts[contextName];
                // The provider argument picks the DAO field; it is not compared with the provider
                // the context was created with.
                if (dbProviderTypeEnum == DbProviderTypeEnum.SqlServer)
                    return contextVO.SqlServerDAO.SetConnectionString(connectionString);
                if (dbProviderTypeEnum == DbProviderTypeEnum.PostgreSQL)
                    return contextVO.PostgreSqlDAO.SetConnectionString(connectionString);
            }

            return false;
        }

        /// <summary>
        /// Unknown names and providers other than SqlServer and PostgreSQL yield null; DAO
        /// exceptions propagate, since the catch only rethrows.
        /// </summary>
        public object ExecuteScalar(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                if (_contexts.ContainsKey(contextName))
                {
                    DAOContextVO contextVO = _contexts[contextName];
                    switch (contextVO.DBProvider)
                    {
                        case DbProviderTypeEnum.SqlServer: return contextVO.SqlServerDAO.ExecuteScalar(commandText, parameters);
                        case DbProviderTypeEnum.PostgreSQL: return contextVO.PostgreSqlDAO.ExecuteScalar(commandText, parameters);
                    }
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Does nothing for an unknown name or another provider.
        /// </summary>
        public void ExecuteNonQuery(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                if (_contexts.ContainsKey(contextName))
                {
                    DAOContextVO contextVO = _contexts[contextName];
                    switch (contextVO.DBProvider)
                    {
                        case DbProviderTypeEnum.SqlServer: contextVO.SqlServerDAO.ExecuteNonQuery(commandText, parameters); break;
                        case DbProviderTypeEnum.PostgreSQL: contextVO.PostgreSqlDAO.ExecuteNonQuery(commandText, parameters); break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Any exception becomes null, on top of the DAO's own null on failure, so null covers an
        /// unknown name, a failed command and an unsupported provider alike.
        /// </summary>
        public DataSet ExecuteReader(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                if (_contexts.ContainsKey(contextName))
                {
                    DAOContextVO contextVO = _contexts[contextName];
                    switch (contextVO.DBProvider)
                    {
                        case DbProviderTypeEnum.SqlServer: return contextVO.SqlServerDAO.ExecuteReader(commandText, parameters);
                        case DbProviderTypeEnum.PostgreSQL: return contextVO.PostgreSqlDAO.ExecuteReader(commandText, parameters);
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike ExecuteReader, DAO exceptions reach the caller; null still means an unknown name
        /// or provider.
        /// </summary>
        public DataSet ExecuteReaderThrow(string contextName, string commandText, Dictionary<string, ParameterDBVO> parameters = null)
        {
            try
            {
                if (_contexts.ContainsKey(contextName))
                {
                    DAOContextVO contextVO = _contexts[contextName];
                    switch (contextVO.DBProvider)
                    {
                        case DbProviderTypeEnum.SqlServer: return contextVO.SqlServerDAO.ExecuteReaderThrow(commandText, parameters);
                        case DbProviderTypeEnum.PostgreSQL: return contextVO.PostgreSqlDAO.ExecuteReaderThrow(commandText, parameters);
                    }
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A new context gets the default timeout. For an existing context the connectionString and
        /// isTransactionContext arguments are ignored and the stored transaction flag is used. An
        /// unknown name with an empty string throws.
        /// </summary>
        public bool OpenConnection(string contextName, DbProviderTypeEnum dbProviderTypeEnum, string connectionString = "", bool isTransactionContext = false)
        {
            if (!_contexts.ContainsKey(contextName))
            {
                if (!string.IsNullOrEmpty(connectionString))
                    CreateContext(contextName, dbProviderTypeEnum, connectionString, isTransactionContext);
                else
                    throw new Exception("A connectionString não foi informada");
            }

            DAOContextVO contextVO = _contexts[contextName];
            // Returns false for any provider other than SqlServer and PostgreSQL, even when the context exists.
            if (dbProviderTypeEnum == DbProviderTypeEnum.PostgreSQL)
                return contextVO.PostgreSqlDAO.OpenConnection(contextVO.IsTransactionContext);
            return dbProviderTypeEnum == DbProviderTypeEnum.SqlServer && contextVO.SqlServerDAO.OpenConnection(contextVO.IsTransactionContext);
        }

        /// <summary>
        /// For a transactional SqlServer context the DAO commits here, and a failed commit surfaces
        /// as its InvalidOperationException.
        /// </summary>
        public void CloseConnection(string contextName)
        {
            if (_contexts.ContainsKey(contextName))
            {

                DAOContextVO contextVO = _contexts[contextName];
                switch (contextVO.DBProvider)
                {
                    case DbProviderTypeEnum.SqlServer: contextVO.SqlServerDAO.CloseConnection(contextVO.IsTransactionContext); break;
                    case DbProviderTypeEnum.PostgreSQL: contextVO.PostgreSqlDAO.CloseConnection(contextVO.IsTransactionContext); break;
                }
            }
        }

        /// <summary>
        /// Rolls back only when the context was created as transactional; the SqlServer DAO then
        /// closes an open connection either way.
        /// </summary>
        public void RollBackConnection(string contextName)
        {
            if (_contexts.ContainsKey(contextName))
            {
                DAOContextVO contextVO = _contexts[contextName];
                switch (contextVO.DBProvider)
                {
                    case DbProviderTypeEnum.SqlServer: contextVO.SqlServerDAO.RollBackConnection(contextVO.IsTransactionContext); break;
                    case DbProviderTypeEnum.PostgreSQL: contextVO.PostgreSqlDAO.RollBackConnection(contextVO.IsTransactionContext); break;
                }
            }
        }

        /// <summary>
        /// A missing column throws inside the try and returns the default, as DBNull does.
        /// </summary>
        public string GetStringValue(DataRow currentRow, string collumnName, string defaultValue = "")
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? currentRow[collumnName].ToString() : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Convert.ToChar accepts a one-character string, so "A" gives 'A' while "AB" throws and
        /// returns the default.
        /// </summary>
        public char GetCharValue(DataRow currentRow, string collumnName, char defaultValue = '\0')
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? Convert.ToChar(currentRow[collumnName]) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds floating values half to even, so 2.5 gives 2 and 3.5 gives 4;
        /// text such as "abc" or a value beyond the int range falls back to the default.
        /// </summary>
        public int GetIntValue(DataRow currentRow, string collumnName, int defaultValue = -1)
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? Convert.ToInt32(currentRow[collumnName]) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public long GetLongValue(DataRow currentRow, string collumnName, long defaultValue = -1L)
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? Convert.ToInt64(currentRow[collumnName]) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The default is DateTime.MinValue unless another is passed.
        /// </summary>
        public DateTime GetDateTimeValue(DataRow currentRow, string collumnName, DateTime defaultValue = new DateTime())
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? Convert.ToDateTime(currentRow[collumnName]) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Convert.ToBoolean treats numbers as nonzero-is-true but accepts strings only as true or
        /// false, so a string "1" throws and yields the default.
        /// </summary>
        public bool GetBoolValue(DataRow currentRow, string collumnName, bool defaultValue = false)
        {
            try
            {
                return currentRow[collumnName] != DBNull.Value ? Convert.ToBoolean(currentRow[collumnName]) : defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
