/*
 * Builds and runs SQL text for subclasses against a named context held by DAOContextManager, for
 * either SQL Server or PostgreSQL. The constructor derives a context name from the connection
 * settings and registers it. Every later call passes that name back to the manager, so an instance
 * always works against the context it created. Insert and Update turn a column-to-value dictionary
 * into a statement, quoting each value through ToSqlLiteral and adding PostgreSQL schema and
 * identifier quoting. Insert, Update, Delete and ExecuteNonQuery report failure as false;
 * ExecuteNonQueryUpException, Select and SelectThrow return the manager's outcome directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

namespace ObvoNo.Map4Connect.DAO.Implementation.Base
{
    public class BaseDAO
    {
        #region Fields
        /// <summary>
        /// Key under which the manager holds this instance's context; built once in the constructor
        /// and passed to every manager call.
        /// </summary>
        private readonly string _contextName;
        private readonly DbProviderTypeEnum _dbProvider;
        #endregion

        #region Ctor.
        protected BaseDAO(String connectionString, DbProviderTypeEnum dbProviderTypeEnum,
            bool isTransactionContext = false, String uniqueIdentifier = "")
        {
            _dbProvider = dbProviderTypeEnum;
            // Combines connection string, provider and transaction flag, e.g. "Server=a",
            // SqlServer, false gives "Server=a_SqlServer_False", so two instances built with equal
            // arguments and no identifier pass the same name.
            _contextName = string.Format("{0}_{1}_{2}", connectionString, dbProviderTypeEnum,
                                           isTransactionContext);
            // A non-empty identifier is appended, e.g. "abc" adds "_abc", which gives the instance
            // a name apart from others with the same settings.
            if (!string.IsNullOrEmpty(uniqueIdentifier))
            {
                _contextName += "_" + uniqueIdentifier;
            }
            // Registration happens here, so subclass operations can run as soon as construction
            // finishes.
            DAOContextManager.Instance.CreateContext(_contextName, dbProviderTypeEnum, connectionString, isTransactionContext);
        }

        #endregion

        #region Public Methods
        protected bool Insert(String tableName, IDictionary<string, string> parameters)
        {
            #region Fields
            // PostgreSQL folds unquoted names to lower case, so the table is schema-qualified and
            // quoted to keep its mixed-case name, e.g. tbDataType becomes public."tbDataType".
            if (_dbProvider == DbProviderTypeEnum.PostgreSql)
            {
                tableName = string.Format("public.\"{0}\"", tableName);//Postgres SQL have the reserved words with '' .
            }
            var fields = new StringBuilder();
            var values = new StringBuilder();
            var insertFields = string.Empty;
            var insertData = string.Empty;
            #endregion

            #region Parsing Input data
            if (parameters.Count >= 1)
            {
                foreach (var keyValuePair in parameters)
                {
                    // Entries whose value is null or the text "null", and any entry keyed "Id",
                    // are left out of the statement.
                    if ((keyValuePair.Value != "null") && (keyValuePair.Key != "Id") && (keyValuePair.Value != null))
                    {
                        // Each column gets a leading space and a trailing comma; PostgreSQL column
                        // names are double-quoted.
                        fields.AppendFormat(_dbProvider != DbProviderTypeEnum.PostgreSql ? " {0}," : " \"{0}\",", keyValuePair.Key);
                        values.AppendFormat(" {0},", ToSqlLiteral(keyValuePair.Value));
                    }
                }

                // Drops the trailing comma. Example on SQL Server with {Id: 5, Name: O'Neil}: Id
                // is skipped, the fields become " Name" and the values become " 'O''Neil'", giving
                // INSERT INTO tbDataType( Name) VALUES( 'O''Neil');.
                insertFields = fields.ToString().Substring(0, fields.Length - 1);
                insertData = values.ToString().Substring(0, values.Length - 1);
            }
            #endregion

            #region Query

            // Any exception thrown while building or executing the statement here is caught and
            // turned into false, so callers learn only success or failure.
            try
            {
                var sqlQuery = String.Format("INSERT INTO {0}({1}) VALUES({2});", tableName, insertFields, insertData);
                #region SqlQuery

                DAOContextManager.Instance.ExecuteNonQuery(_contextName, sqlQuery);

                #endregion
                return true;
            }
            catch (Exception )
            {
                return false;
            }
            #endregion
        }

        protected bool Update(String tableName, IDictionary<string, string> parameters, string whereClause)
        {
            #region Fields

            if (_dbProvider == DbProviderTypeEnum.PostgreSql)
            {
                tableName = string.Format("public.\"{0}\"", tableName);//Postgres SQL have the reserved words with '' .
            }
            var fields = new StringBuilder();
            var updateString = string.Empty;
            #endregion

            if (parameters.Count >= 1)
            {
                foreach (var keyValuePair in parameters)
                {
                    // Same filter as Insert: null values, "null" values and the Id entry are not
                    // part of the SET list.
                    if ((keyValuePair.Value != "null") && (keyValuePair.Key != "Id") && (keyValuePair.Value != null))
                    {
                        if (_dbProvider != DbProviderTypeEnum.PostgreSql)
                        {
                            fields.AppendFormat(" {0} = {1},", keyValuePair.Key
                                , keyValuePair.Value == "null" ? keyValuePair.Value : ToSqlLiteral(keyValuePair.Value));
                        }
                        else
                        {
                            fields.AppendFormat(" \"{0}\" = {1},", keyValuePair.Key
                                , keyValuePair.Value == "null" ? keyValuePair.Value : ToSqlLiteral(keyValuePair.Value));
                        }
                    }
                }
                // Drops the trailing comma. Example on PostgreSQL with {Name: a\b}: the SET list
                // becomes "Name" = E'a\\b'.
                updateString = fields.ToString().Substring(0, fields.Length - 1);
            }

            try
            {
                // The where clause is appended verbatim after the SET list, so callers pass it
                // complete, including the WHERE keyword; an empty clause leaves the statement with
                // no filter.
                var sqlQuery = String.Format("UPDATE {0} SET {1} {2};", tableName, updateString, whereClause);

                DAOContextManager.Instance.ExecuteNonQuery(_contextName, sqlQuery);

                return true;
            }
            catch 
            {
                return false;
            }
        }

        protected bool Delete(String tableName, string whereClause)
        {
            #region Query
            try
            {
                if (_dbProvider == DbProviderTypeEnum.PostgreSql)
                {
                    tableName = string.Format("public.\"{0}\"", tableName);//Postgre SQL has the reserved words with '' .
                }
                // Like Update, the caller's clause is appended as-is and must carry its own WHERE
                // keyword; here the PostgreSQL table quoting happens inside the try.
                var sqlQuery = String.Format("DELETE FROM {0} {1};", tableName, whereClause);

                DAOContextManager.Instance.ExecuteNonQuery(_contextName, sqlQuery);

                return true;
            }
            catch (Exception )
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Runs arbitrary command text in this context and returns false instead of throwing when
        /// the manager fails.
        /// </summary>
        protected bool ExecuteNonQuery(String commandText)
        {
            #region Query
            try
            {
                DAOContextManager.Instance.ExecuteNonQuery(_contextName, commandText);

                return true;
            }
            catch (Exception )
            {
                return false;    
            }
            #endregion
        }

        /// <summary>
        /// Same manager call as ExecuteNonQuery but with no try, so exceptions from the manager
        /// reach the caller.
        /// </summary>
        protected void ExecuteNonQueryUpException(String commandText)
        {
            DAOContextManager.Instance.ExecuteNonQuery(_contextName, commandText);
        }

        /// <summary>
        /// Returns whatever DataSet the manager's ExecuteReader produces; callers in this code
        /// check it for null and for empty tables before reading.
        /// </summary>
        protected System.Data.DataSet Select(String commandText)
        {
            return DAOContextManager.Instance.ExecuteReader(_contextName, commandText);
        }

        protected System.Data.DataSet SelectThrow(String commandText)
        {
            return DAOContextManager.Instance.ExecuteReaderThrow(_contextName, commandText);
        }
        #endregion

        #region Connection Methods

        /// <summary>
        /// Public so code outside the subclasses can open the context's connection, using the
        /// provider stored at construction.
        /// </summary>
        public bool OpenConnection()
        {
            return DAOContextManager.Instance.OpenConnection(_contextName, _dbProvider);
        }
        
        protected void CloseConnection()
        {
            DAOContextManager.Instance.CloseConnection(_contextName);
        }

        protected void RollBackConnection()
        {
            DAOContextManager.Instance.RollBackConnection(_contextName);
        }
        #endregion

        /// <summary>
        /// Exposes the context key so subclasses can make their own manager calls against the same
        /// context.
        /// </summary>
        protected String GetContextName()
        {
            return _contextName;
        }

        /// <summary>
        /// Quotes a value as a SQL string literal by doubling single quotes. PostgreSQL gets an E''
        /// escape string, where backslash is an escape character, so backslashes are doubled first:
        /// a\b'c becomes E'a\\b''c' there and 'a\b''c' on SQL Server.
        /// </summary>
        private string ToSqlLiteral(string value)
        {
            if (_dbProvider == DbProviderTypeEnum.PostgreSql)
            {
                return "E'" + value.Replace("\\", "\\\\").Replace("'", "''") + "'";
            }
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
