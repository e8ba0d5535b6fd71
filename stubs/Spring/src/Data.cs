// Stand-in for Spring.NET's Spring.Data (not served for net48): a database provider named as in Spring's
// <db:provider provider="" connectionString=""/>, resolved to an ADO.NET DbProviderFactory, and an AdoTemplate
// that runs commands, scalars, readers and DataSets with parameters through it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Xml;
using Spring.Data.Common;
using Spring.Objects.Factory.Xml;

namespace Spring.Data
{
    public delegate void RowCallbackDelegate(IDataReader reader);
}

namespace Spring.Data.Common
{
    public interface IDbProvider
    {
        string ConnectionString { get; set; }
        IDbConnection CreateConnection();
        IDbDataParameter CreateParameter();
        IDbDataAdapter CreateDataAdapter();
    }

    /// <summary>
    /// Maps a provider name to an ADO.NET invariant name, then to a factory: the one registered in
    /// DbProviderFactories, else the factory type of the client assembly (its static Instance).
    /// </summary>
    public class DbProvider : IDbProvider
    {
        private static readonly Dictionary<string, string[]> Providers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "SqlServer-2.0", new[] { "System.Data.SqlClient", "System.Data.SqlClient.SqlClientFactory, System.Data" } },
            { "OracleClient-2.0", new[] { "System.Data.OracleClient", "System.Data.OracleClient.OracleClientFactory, System.Data.OracleClient" } },
            { "OracleODP-2.0", new[] { "Oracle.ManagedDataAccess.Client", "Oracle.ManagedDataAccess.Client.OracleClientFactory, Oracle.ManagedDataAccess" } },
            { "OracleODP-11-2.0", new[] { "Oracle.ManagedDataAccess.Client", "Oracle.ManagedDataAccess.Client.OracleClientFactory, Oracle.ManagedDataAccess" } },
            { "OracleODP-Managed-12-4.0", new[] { "Oracle.ManagedDataAccess.Client", "Oracle.ManagedDataAccess.Client.OracleClientFactory, Oracle.ManagedDataAccess" } },
            { "Npgsql-2.0", new[] { "Npgsql", "Npgsql.NpgsqlFactory, Npgsql" } },
            { "MySql-6.2.2", new[] { "MySql.Data.MySqlClient", "MySql.Data.MySqlClient.MySqlClientFactory, MySql.Data" } },
            { "SQLITE", new[] { "System.Data.SQLite", "System.Data.SQLite.SQLiteFactory, System.Data.SQLite" } },
            { "Firebird", new[] { "FirebirdSql.Data.FirebirdClient", "FirebirdSql.Data.FirebirdClient.FirebirdClientFactory, FirebirdSql.Data.FirebirdClient" } },
            { "IfxDRDA-9.0.0.2", new[] { "IBM.Data.Informix", "IBM.Data.Informix.IfxFactory, IBM.Data.Informix" } },
            { "DB2-9.1.0.2", new[] { "IBM.Data.DB2", "IBM.Data.DB2.DB2Factory, IBM.Data.DB2" } },
        };

        private readonly DbProviderFactory _factory;

        public DbProvider(string providerName, string connectionString)
        {
            _factory = GetFactory(providerName);
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        private static DbProviderFactory GetFactory(string providerName)
        {
            string[] names;
            if (!Providers.TryGetValue(providerName, out names))
                names = new[] { providerName, null };
            try
            {
                return DbProviderFactories.GetFactory(names[0]);
            }
            catch (ArgumentException)
            {
                Type type = names[1] == null ? null : Type.GetType(names[1], false);
                FieldInfo instance = type == null ? null : type.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
                if (instance == null)
                    throw new ArgumentException(string.Format("The database provider '{0}' ({1}) is not available.", providerName, names[0]));
                return (DbProviderFactory)instance.GetValue(null);
            }
        }

        public IDbConnection CreateConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public IDbDataParameter CreateParameter()
        {
            return _factory.CreateParameter();
        }

        public IDbDataAdapter CreateDataAdapter()
        {
            return _factory.CreateDataAdapter();
        }
    }

    public interface IDbParameters : IEnumerable<IDbDataParameter>
    {
        int Count { get; }
        IDataParameter this[string parameterName] { get; }
        IDataParameter this[int index] { get; }
        IDbDataParameter Add(string name, Enum parameterType);
        IDbDataParameter Add(string name, Enum parameterType, int size);
        IDbDataParameter AddWithValue(string name, object parameterValue);
    }

    public class DbParameters : List<IDbDataParameter>, IDbParameters
    {
        private readonly IDbProvider _provider;

        public DbParameters(IDbProvider provider)
        {
            _provider = provider;
        }

        public IDataParameter this[string parameterName]
        {
            get { return this.First(p => p.ParameterName == parameterName); }
        }

        IDataParameter IDbParameters.this[int index]
        {
            get { return this[index]; }
        }

        /// <summary>
        /// A DbType sets the ADO.NET type; a provider's own enum (e.g. OracleDbType) is set on the
        /// parameter property of that enum type.
        /// </summary>
        public IDbDataParameter Add(string name, Enum parameterType)
        {
            IDbDataParameter parameter = _provider.CreateParameter();
            parameter.ParameterName = name;
            if (parameterType is DbType)
                parameter.DbType = (DbType)parameterType;
            else if (parameterType != null)
            {
                PropertyInfo typed = parameter.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == parameterType.GetType() && p.CanWrite);
                if (typed == null)
                    throw new ArgumentException(string.Format("Parameter type {0} does not belong to this provider.", parameterType.GetType()));
                typed.SetValue(parameter, parameterType, null);
            }
            Add(parameter);
            return parameter;
        }

        public IDbDataParameter Add(string name, Enum parameterType, int size)
        {
            IDbDataParameter parameter = Add(name, parameterType);
            parameter.Size = size;
            return parameter;
        }

        public IDbDataParameter AddWithValue(string name, object parameterValue)
        {
            IDbDataParameter parameter = _provider.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = parameterValue ?? DBNull.Value;
            Add(parameter);
            return parameter;
        }
    }
}

namespace Spring.Data.Core
{
    public class AdoTemplate
    {
        public AdoTemplate() { }

        public AdoTemplate(IDbProvider provider)
        {
            DbProvider = provider;
        }

        public IDbProvider DbProvider { get; set; }

        /// <summary>Seconds; 0 means no limit; below 0 leaves the driver's default.</summary>
        public int CommandTimeout { get; set; } = -1;

        public IDbParameters CreateDbParameters()
        {
            return new DbParameters(DbProvider);
        }

        /// <summary>
        /// Opens a connection, runs the callback on a command with the parameters bound, and
        /// detaches the parameters afterwards so output values can be read and the set reused.
        /// </summary>
        protected T Execute<T>(CommandType commandType, string sql, IDbParameters parameters, Func<IDbCommand, T> callback)
        {
            // A new connection is opened and closed for every call, with no link to any ambient
            // transaction, and provider exceptions pass through unchanged. Spring.NET's template
            // instead uses a transaction-bound connection when one exists and translates errors
            // into its DataAccessException types.
            using (IDbConnection connection = DbProvider.CreateConnection())
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandType = commandType;
                    command.CommandText = sql;
                    if (CommandTimeout >= 0)
                        command.CommandTimeout = CommandTimeout;
                    if (parameters != null)
                        foreach (IDbDataParameter parameter in parameters)
                            command.Parameters.Add(parameter);
                    try
                    {
                        return callback(command);
                    }
                    finally
                    {
                        command.Parameters.Clear();
                    }
                }
            }
        }

        public int ExecuteNonQuery(CommandType commandType, string sql, IDbParameters parameters)
        {
            return Execute(commandType, sql, parameters, c => c.ExecuteNonQuery());
        }

        public object ExecuteScalar(CommandType commandType, string sql, IDbParameters parameters)
        {
            return Execute(commandType, sql, parameters, c => c.ExecuteScalar());
        }

        public void QueryWithRowCallbackDelegate(CommandType commandType, string sql, Spring.Data.RowCallbackDelegate rowCallback, IDbParameters parameters = null)
        {
            Execute(commandType, sql, parameters, c =>
            {
                using (IDataReader reader = c.ExecuteReader())
                    while (reader.Read())
                        rowCallback(reader);
                return 0;
            });
        }

        public DataSet DataSetCreate(CommandType commandType, string sql)
        {
            return DataSetCreateWithParams(commandType, sql, null);
        }

        public DataSet DataSetCreateWithParams(CommandType commandType, string sql, IDbParameters parameters)
        {
            return Execute(commandType, sql, parameters, c =>
            {
                var dataSet = new DataSet();
                IDbDataAdapter adapter = DbProvider.CreateDataAdapter();
                adapter.SelectCommand = c;
                adapter.Fill(dataSet);
                return dataSet;
            });
        }
    }
}

namespace Spring.Data.Generic
{
    public class AdoTemplate : Spring.Data.Core.AdoTemplate
    {
        public AdoTemplate() { }

        public AdoTemplate(IDbProvider provider) : base(provider) { }

        public Spring.Data.Core.AdoTemplate ClassicAdoTemplate
        {
            // This returns this same object, whereas Spring.NET's generic template holds a
            // separate classic template. Here a setting such as CommandTimeout made through either
            // reference is therefore the same setting.
            get { return this; }
        }
    }

    /// <summary>Base for DAOs: set DbProvider (or AdoTemplate) in the object definition.</summary>
    public abstract class AdoDaoSupport
    {
        public AdoTemplate AdoTemplate { get; set; }

        public IDbProvider DbProvider
        {
            get { return AdoTemplate == null ? null : AdoTemplate.DbProvider; }
            set { AdoTemplate = new AdoTemplate(value); }
        }
    }
}

namespace Spring.Data.Config
{
    /// <summary>Reads &lt;db:provider id="" provider="" connectionString=""/&gt; into a DbProvider object.</summary>
    public class DatabaseNamespaceParser : INamespaceParser
    {
        public string NamespaceUri { get { return "http://www.springframework.net/database"; } }

        public void ParseElement(XmlElement element, Spring.Context.Support.AbstractApplicationContext context)
        {
            if (element.LocalName == "provider")
                context.RegisterSingleton(element.GetAttribute("id"),
                    new DbProvider(element.GetAttribute("provider"), element.GetAttribute("connectionString")));
        }
    }
}
