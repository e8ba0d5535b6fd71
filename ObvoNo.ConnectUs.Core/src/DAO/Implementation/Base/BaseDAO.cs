/*
 * Base class for table data-access classes: it builds SQL for one table, adapts it to the
 * configured database provider, and runs it through DAOContextManager under a context name fixed
 * in the constructor. The constructor adjusts the connection string, asks DAOContextManager to
 * create the context, and then normalizes Table. Generated INSERT, UPDATE and DELETE statements go
 * through CommandAdjust, which handles identifier casing, quote stripping and Oracle semicolons.
 * Raw commands passed to the query methods only get schema prefixes from SetSchema. Insert, Update
 * and Delete each have one form that returns false on any exception and a Throw form that lets the
 * exception propagate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Base
{
    public abstract class BaseDAO
    {
        /// <summary>
        /// Key passed to every DAOContextManager call below. Instances built with the same adjusted
        /// connection string, provider, transaction flag and identifier produce the same key.
        /// </summary>
        protected readonly string _contextName;
        protected readonly DbProviderTypeEnum DbProvider;
        /// <summary>
        /// True only for PostgreSQL. In that case double-quoted identifiers are kept and the table
        /// name is wrapped in double quotes; for every other provider CommandAdjust strips the
        /// double quotes.
        /// </summary>
        protected readonly bool QuotationMarks;
        protected readonly bool _isTransactionContext;
        /// <summary>
        /// When false, SetSchema leaves commands untouched. The schema prefix that the insert and
        /// update builders write directly does not depend on this flag.
        /// </summary>
        private readonly bool _schemaSetting;

        protected abstract String Table { get; set; }

        /// <summary>
        /// Read from the app setting on every access, and derived classes may override it. An empty
        /// value turns off all schema prefixing.
        /// </summary>
        protected virtual string Schema
        {
            get
            {
                string schema = "ConnectUsDatabaseDefaultSchema".ReadAppSetting();
                return schema;
            }
        }

        /// <summary>
        /// Only SQL Server and Firebird strings with no Pooling option are changed: SQL Server gets
        /// Pooling=True and Firebird gets Pooling=False. Example: "Server=a;Database=b;" splits
        /// into two items and becomes "Server=a;Database=b;Pooling=True;". Null or empty strings
        /// and other providers come back as given.
        /// </summary>
        private string GetConnection(string connection,
            DbProviderTypeEnum provider)
        {
            if (!string.IsNullOrEmpty(connection))
            {
                switch (provider)
                {
                    case DbProviderTypeEnum.SqlServer:
                    case DbProviderTypeEnum.Firebird:
                        break;
                    default:
                        return connection;
                }
            }
            else
            {
                return connection;
            }

            if (connection.IndexOf("Pooling=", StringComparison.OrdinalIgnoreCase) == -1)
            {
                List<string> items = connection.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                if (provider == DbProviderTypeEnum.SqlServer)
                {
                    items.Add("Pooling=True;");
                }
                else
                {
                    items.Add("Pooling=False;");
                }

                connection = string.Join(";", items);
            }

            return connection;
        }

        /// <summary>
        /// The adjusted connection string, not the caller's, goes into both the context name and
        /// the context. SetTableName reads the abstract Table from here, before the derived
        /// constructor body has run, so Table only sees values set by field initializers or
        /// computed in its getter.
        /// </summary>
        protected BaseDAO(bool schemaSetting,
            string connectionString,
            DbProviderTypeEnum dbProviderTypeEnum,
            bool isTransactionContext = false,
            string uniqueIdentifier = "")
        {
            DbProvider = dbProviderTypeEnum;
            QuotationMarks = DbProvider == DbProviderTypeEnum.PostgreSQL;
            _schemaSetting = schemaSetting;
            _isTransactionContext = isTransactionContext;
            connectionString = GetConnection(connectionString, dbProviderTypeEnum);

            // Example: connection "Server=a", SqlServer, false and identifier "x" give
            // "Server=a_SqlServer_False_x".
            _contextName = string.Format("{0}_{1}_{2}", connectionString, dbProviderTypeEnum, isTransactionContext);

            if (!string.IsNullOrEmpty(uniqueIdentifier))
            {
                _contextName = string.Concat(_contextName, '_', uniqueIdentifier);
            }

            DAOContextManager.Instance.CreateContext(_contextName,
                dbProviderTypeEnum,
                connectionString,
                isTransactionContext);
            SetTableName();
        }

        /// <summary>
        /// Removes double quotes from the parts of one piece that lie outside single-quoted
        /// literals. index carries state between pieces: -1 means the previous piece ended outside
        /// a literal, and any other value means inside one. Splitting on ' puts outside text at
        /// even positions when starting outside (j=0) and at odd positions when starting inside
        /// (j=1). An even part count means an odd number of quotes, so the inside/outside state
        /// flips at the end of the piece.
        /// </summary>
        private string SetQuotationMarks(string command, ref int index)
        {
            string[] quotationMarks = command.Split('\'');
            var j = 0;
            if (index == -1)
            {
                if ((quotationMarks.Length % 2) == 0)
                {
                    index = command.Length;
                }
            }
            else
            {
                if ((quotationMarks.Length % 2) == 0)
                {
                    index = -1;
                    j = 1;
                }
                else
                {
                    index = command.Length;
                    j = 1;
                }
            }

            for (; j < quotationMarks.Length; j++)
            {
                string citem = quotationMarks[j];
                citem = citem.Replace("\"", string.Empty);
                quotationMarks[j] = citem;
                j++; // Como no laço as aspas simples sempre entram aos pares pode-se ir de 2 em 2
            }

            return string.Join("'", quotationMarks);
        }

        /// <summary>
        /// Returns null for null or empty input. Casing runs before quote stripping because it
        /// finds identifiers by their double quotes, which the next step removes.
        /// </summary>
        protected string CommandAdjust(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                return null;
            }

            // MySQL lowercases and Oracle uppercases the text between double quotes outside
            // literals; other providers keep it.
            if (Lower || Upper)
            {
                command = SetCommand(command, Lower);
            }

            // Escaped quotes ('') are split out first so they do not flip the literal state; an
            // empty literal '' also cancels out, so the state stays right either way. Example on
            // SQL Server: SELECT "Name" FROM t WHERE a = 'x"y' becomes SELECT Name FROM t WHERE a
            // = 'x"y'.
            if (!QuotationMarks && command.Contains('"'))
            {
                string[] doubleQuotationMarks = command.Split(new[] { "''" }, StringSplitOptions.None);
                var lastQuotationMarksPosition = -1;
                for (int i = 0; i < doubleQuotationMarks.Length; i++)
                {
                    string item = doubleQuotationMarks[i];
                    if (lastQuotationMarksPosition == -1)
                    {
                        doubleQuotationMarks[i] = SetQuotationMarks(item, ref lastQuotationMarksPosition);
                    }
                    else
                    {
                        // Inside a literal, the first ' in this piece closes it, so only the text
                        // from that quote onward can hold identifiers. A piece with no quote lies
                        // wholly inside the literal and is left as is.
                        int quotationMarksPosition = item.IndexOf('\'');
                        if (quotationMarksPosition > -1)
                        {
                            int length = item.Length - quotationMarksPosition;
                            // The closing quote is the last character, so nothing follows it and
                            // the piece simply ends outside the literal.
                            if (length < 2)
                            {
                                lastQuotationMarksPosition = -1;
                            }
                            else
                            {
                                string lastItem = item.Substring(quotationMarksPosition, length);
                                lastItem = SetQuotationMarks(lastItem, ref lastQuotationMarksPosition);
                                doubleQuotationMarks[i] = item.Substring(0, quotationMarksPosition) + lastItem;
                            }
                        }
                    }
                }

                command = string.Join("''", doubleQuotationMarks);
            }

            // Oracle commands lose every semicolon, except PL/SQL blocks starting with BEGIN,
            // which need them.
            if (DbProvider == DbProviderTypeEnum.Oracle)
            {
                if (!command.StartsWith("BEGIN", StringComparison.OrdinalIgnoreCase))
                {
                    command = command.Replace(";", string.Empty);
                }
            }

            return command;
        }

        /// <summary>
        /// Inserts "schema." before the name that follows each case-insensitive occurrence of
        /// function. Occurrences preceded by an odd number of single quotes lie inside a literal
        /// and are skipped. The scan starts at the keyword's trailing space and stops at the first
        /// non-space after it; a '(' there marks a subquery and gets no prefix. Example with schema
        /// dbo: "select * from  users" becomes "select * from  dbo.users".
        /// </summary>
        private string SetSchema(string command, string schema, string function)
        {
            // Procura pelas funcionalidades que são obrigatorias o uso do schema

            for (int i = command.IndexOf(function, StringComparison.OrdinalIgnoreCase);
                 i > -1;
                 i = command.IndexOf(function, i + 1, StringComparison.OrdinalIgnoreCase))
            {
                if (command.Substring(0, i).Count(c => c == '\'') % 2 == 1)
                {
                    continue;
                }

                bool setSpace = false;
                for (int j = i + function.Length - 1; j < command.Length; j++)
                {
                    char x = command[j];
                    if (setSpace && x != ' ')
                    {
                        if (x != '(')
                        {
                            command = command.Insert(j, schema + '.');
                        }

                        break;
                    }

                    setSpace = setSpace ? setSpace : x == ' ';
                }
            }

            return command;
        }

        /// <summary>
        /// Prefixes names after FROM and JOIN only when the schema flag was set in the constructor
        /// and Schema is not empty.
        /// </summary>
        private string SetSchema(string command)
        {
            if (_schemaSetting)
            {
                string schema = Schema;
                if (!string.IsNullOrEmpty(schema))
                {
                    command = SetSchema(command, schema, "FROM ");
                    command = SetSchema(command, schema, "JOIN ");
                }
            }

            return command;
        }

        /// <summary>
        /// Splits on ' so that even-index parts are outside literals, then splits each such part on
        /// " so that odd-index parts are quoted identifiers, and folds only those. Example with
        /// lower: SELECT "Name" FROM x WHERE a='"B"' becomes SELECT "name" FROM x WHERE a='"B"'.
        /// </summary>
        private string SetCommand(string command,
            bool lower = true)
        {
            char[] delimiter = { '\'' };
            char[] alternativeDelimiter = { '"' };

            var commandItens = command.Split(delimiter, StringSplitOptions.None);

            for (var i = 0; i < commandItens.Length; i++, i++)
            {
                var alternativeComponentsItens = commandItens[i].Split(alternativeDelimiter, StringSplitOptions.None);
                if (alternativeComponentsItens.Length > 1)
                {
                    for (var j = 1; j < alternativeComponentsItens.Length; j++, j++)
                    {
                        alternativeComponentsItens[j] = lower
                            ? alternativeComponentsItens[j].ToLower()
                            : alternativeComponentsItens[j].ToUpper();
                    }
                }

                commandItens[i] = string.Join("\"", alternativeComponentsItens);
            }

            command = string.Join("'", commandItens);

            return command;
        }

        /// <summary>
        /// The provider values are distinct, so at most one of Lower and Upper is true.
        /// </summary>
        protected bool Lower
        {
            get { return DbProvider == DbProviderTypeEnum.MySql; }
        }

        protected bool Upper
        {
            get { return DbProvider == DbProviderTypeEnum.Oracle; }
        }

        /// <summary>
        /// Puts Table into the provider's form once, so generated commands and the Oracle sequence
        /// name use it: lowercase for MySQL, uppercase for Oracle, double-quoted for PostgreSQL. An
        /// empty Table is left as it is.
        /// </summary>
        private void SetTableName()
        {
            if (string.IsNullOrEmpty(Table))
            {
                return;
            }

            if (Lower)
            {
                Table = Table.ToLower();
            }

            if (Upper)
            {
                Table = Table.ToUpper();
            }

            if (QuotationMarks)
            {
                Table = '"' + Table + '"';
            }
        }

        /// <summary>
        /// Returns false on any exception from building or running the command and discards the
        /// error. InsertThrow runs the same steps and lets the exception propagate.
        /// </summary>
        protected bool Insert(IDictionary<string, object> parameters,
            Dictionary<string, ParameterDBVO> namedParameters = null,
            bool haveIdColumn = true)
        {
            try
            {
                string command = LoadInsertCommand(parameters, namedParameters, haveIdColumn);
                DAOContextManager.Instance.ExecuteNonQuery(_contextName, command, namedParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected void InsertThrow(IDictionary<string, object> parameters,
            Dictionary<string, ParameterDBVO> namedParameters = null,
            bool haveIdColumn = true)
        {
            string command = LoadInsertCommand(parameters, namedParameters, haveIdColumn);

            DAOContextManager.Instance.ExecuteNonQuery(_contextName, command, namedParameters);
        }

        /// <summary>
        /// Builds INSERT INTO [schema.]Table("col", ...) VALUES(v, ...), skipping keys named Id and
        /// null values. Numbers use the invariant culture, so 3.5 stays 3.5 under any locale. Other
        /// values are single-quoted with inner quotes doubled, so O'Brien becomes 'O''Brien'. A
        /// value whose text is "null" drops its column entirely.
        /// </summary>
        private string LoadInsertCommand(IDictionary<string, object> parameters,
            Dictionary<string, ParameterDBVO> namedParameters,
            bool haveIdColumn)
        {
            var columns = new List<string>();
            var values = new List<string>();

            // On Oracle the Id comes from a sequence named after the already-normalized table, for
            // example SEQ_CUSTOMER.NEXTVAL for Table CUSTOMER.
            if (DbProvider == DbProviderTypeEnum.Oracle && haveIdColumn)
            {
                columns.Add("Id");
                values.Add($"SEQ_{Table}.NEXTVAL");
            }

            foreach (var item in parameters)
            {
                if (!item.Key.Equals("Id") && item.Value != null)
                {
                    if (item.Value.IsNumeric())
                    {
                        values.Add(Convert.ToString(item.Value, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        string val = item.Value.ToString();
                        if (val == "null")
                        {
                            continue;
                        }

                        values.Add('\'' + val.Replace("'", "''") + '\'');
                    }

                    columns.Add('"' + item.Key + '"');
                }
            }

            // Named parameters are referenced with Oracle's ':' or with '@' for other providers.
            // Their values are handed to DAOContextManager along with the command.
            char parameterSpecialChar = (DbProvider == DbProviderTypeEnum.Oracle) ? ':' : '@';
            if (namedParameters != null)
            {
                foreach (var item in namedParameters)
                {
                    if (!item.Key.Equals("Id") && item.Value != null)
                    {
                        columns.Add('"' + item.Key + '"');
                        values.Add(" " + parameterSpecialChar + item.Key);
                    }
                }
            }

            // Schema is prefixed here whenever it is non-empty, regardless of the schema flag.
            string schema = string.IsNullOrEmpty(Schema) ? string.Empty : Schema + '.';
            string joinColumns = string.Join(", ", columns);
            string joinValues = string.Join(", ", values);

            // Only the part up to VALUES( goes through CommandAdjust. The column identifiers get
            // casing and quote handling, while the value literals stay exactly as escaped above.
            return CommandAdjust(string.Concat("INSERT INTO ", schema, Table, '(', joinColumns, ") VALUES(")) + joinValues + ')';
        }

        protected bool Update(IDictionary<string, object> parameters,
            string whereClause,
            Dictionary<string, ParameterDBVO> namedParameters = null)
        {
            try
            {
                string command = LoadUpdateCommand(parameters, whereClause, namedParameters);
                DAOContextManager.Instance.ExecuteNonQuery(_contextName, command, namedParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected void UpdateThrow(IDictionary<string, object> parameters,
            string whereClause,
            Dictionary<string, ParameterDBVO> namedParameters = null)
        {
            string command = LoadUpdateCommand(parameters, whereClause, namedParameters);
            DAOContextManager.Instance.ExecuteNonQuery(_contextName, command, namedParameters);
        }

        /// <summary>
        /// Builds UPDATE [schema.]Table SET "col" = value, ... followed by the where clause, and
        /// never sets keys named Id. Unlike the insert builder, null or "null" values become = null
        /// instead of being skipped.
        /// </summary>
        private string LoadUpdateCommand(IDictionary<string, object> parameters,
            string whereClause,
            Dictionary<string, ParameterDBVO> namedParameters)
        {
            var sb = new System.Text.StringBuilder();
            string insideCommand = string.Empty;
            if (parameters.Count > 0)
            {
                foreach (var item in parameters)
                {
                    if (item.Key == "Id")
                    {
                        continue;
                    }

                    if (item.Value == null || item.Value.ToString() == "null")
                    {
                        sb.Append(" \"" + item.Key + "\" = null,");
                    }
                    else if (item.Value.IsNumeric())
                    {
                        sb.Append(" \"" + item.Key + "\" = " + Convert.ToString(item.Value, CultureInfo.InvariantCulture) + ',');
                    }
                    else
                    {
                        sb.Append(" \"" + item.Key + "\" = '" + item.Value.ToString().Replace("'", "''") + "',");
                    }
                }

                // Only the copy drops the trailing comma; sb keeps it, so named parameters
                // appended next stay comma-separated and the later trim covers both groups.
                // Example: Name=Ana and Age=30 plus named Photo give "Name" = 'Ana', "Age" = 30,
                // "Photo" = @Photo.
                insideCommand = sb.Length > 0 ? sb.ToString().Substring(0, sb.Length - 1) : insideCommand;
            }

            if (namedParameters != null && namedParameters.Count >= 1)
            {
                char parameterSpecialChar = DbProvider == DbProviderTypeEnum.Oracle ? ':' : '@';
                foreach (var item in namedParameters)
                {
                    if (item.Key.Equals("Id"))
                    {
                        continue;
                    }

                    sb.Append(" \"" + item.Key + "\" = " + parameterSpecialChar + item.Key + ",");
                }

                insideCommand = sb.Length > 0 ? sb.ToString().Substring(0, sb.Length - 1) : insideCommand;
            }

            string schema = string.IsNullOrEmpty(Schema) ? string.Empty : Schema + '.';

            // The whole statement, values included, goes through CommandAdjust, while SetSchema is
            // applied to the where clause only.
            return CommandAdjust(string.Concat("UPDATE ", schema, Table, " SET ", insideCommand, ' ', SetSchema(whereClause)));
        }

        /// <summary>
        /// The schema is added after CommandAdjust by SetSchema through the FROM keyword, so it
        /// appears only when the schema flag is on. Returns false on any exception.
        /// </summary>
        protected bool Delete(string whereClause)
        {
            try
            {
                string command = CommandAdjust(string.Format("DELETE FROM {0} {1}", Table, whereClause));
                command = SetSchema(command);
                DAOContextManager.Instance.ExecuteNonQuery(_contextName, command);
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected void DeleteThrow(string whereClause)
        {
            string command = CommandAdjust(string.Format("DELETE FROM {0} {1}", Table, whereClause));
            command = SetSchema(command);
            DAOContextManager.Instance.ExecuteNonQuery(_contextName, command);
        }
        
        /// <summary>
        /// Raw commands here and in the query methods below only get schema prefixing, with no
        /// casing, quote or semicolon changes. Returns false on any exception.
        /// </summary>
        protected bool ExecuteNonQuery(string command)
        {
            try
            {
                command = SetSchema(command);
                DAOContextManager.Instance.ExecuteNonQuery(_contextName, command);
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected object QueryExecute(string commandText,
            Dictionary<string, ParameterDBVO> parameters)
        {
            commandText = SetSchema(commandText);
            return DAOContextManager.Instance.ExecuteQuery(_contextName, commandText, parameters);
        }

        protected void QueryExecute(string commandText,
            List<Dictionary<string, ParameterDBVO>> parameters)
        {
            commandText = SetSchema(commandText);
            DAOContextManager.Instance.ExecuteQuery(_contextName, commandText, parameters);
        }

        /// <summary>
        /// Same steps as ExecuteNonQuery, but exceptions propagate to the caller.
        /// </summary>
        protected void ExecuteNonQueryUpException(string commandText)
        {
            commandText = SetSchema(commandText);
            DAOContextManager.Instance.ExecuteNonQuery(_contextName, commandText);
        }

        public virtual string[] ColumnsName(string commandText)
        {
            commandText = SetSchema(commandText);
            return DAOContextManager.Instance.GetColumnsName(_contextName, commandText);
        }

        protected System.Data.DataSet Select(string commandText)
        {
            commandText = SetSchema(commandText);
            return DAOContextManager.Instance.ExecuteReader(_contextName, commandText);
        }

        protected System.Data.DataSet SelectThrow(string commandText)
        {
            commandText = SetSchema(commandText);
            return DAOContextManager.Instance.ExecuteReaderThrow(_contextName, commandText);
        }

        protected System.Data.IDataReader LazyReader(string commandText, System.Data.CommandBehavior behavior = System.Data.CommandBehavior.Default)
        {
            commandText = SetSchema(commandText);
            return DAOContextManager.Instance.LazyReader(_contextName, commandText);
        }

        /// <summary>
        /// The connection, close and rollback calls act on the context named by _contextName, not
        /// on a connection held by this object.
        /// </summary>
        public virtual bool OpenConnection()
        {
            bool response = DAOContextManager.Instance.OpenConnection(_contextName, DbProvider);
            return response;
        }

        protected void CloseConnection()
        {
            DAOContextManager.Instance.CloseConnection(_contextName);
        }

        protected void RollBackConnection()
        {
            DAOContextManager.Instance.RollBackConnection(_contextName);
        }

        protected string GetContextName()
        {
            return _contextName;
        }
    }
}
