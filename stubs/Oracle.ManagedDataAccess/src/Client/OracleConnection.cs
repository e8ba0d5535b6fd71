// Stands in for Oracle's client (Oracle.ManagedDataAccess): an Oracle connection string is turned into a
// PostgreSQL one (Data Source host[:port][/service] or a TNS descriptor, User Id, Password) and the connection
// is handed on to Npgsql.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private string _dataSource = string.Empty;
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                var target = new NpgsqlConnectionStringBuilder();
                _dataSource = string.Empty;
                foreach (var part in (value ?? string.Empty).Split(';'))
                {
                    var eq = part.IndexOf('=');
                    if (eq < 0)
                        continue;
                    var item = part.Substring(eq + 1).Trim();
                    switch (part.Substring(0, eq).Trim().ToLowerInvariant())
                    {
                        case "data source":
                            _dataSource = item;
                            SetDataSource(target, item);
                            break;
                        case "user id":
                            target.Username = item;
                            break;
                        case "password":
                            target.Password = item;
                            break;
                        case "connection timeout":
                            target.Timeout = int.Parse(item);
                            break;
                        case "pooling":
                            target.Pooling = bool.Parse(item);
                            break;
                    }
                }
                Inner.ConnectionString = target.ConnectionString;
                _connectionString = value ?? string.Empty;
            }
        }

        // host[:port][/service] (EZConnect) or (DESCRIPTION=...(HOST=h)(PORT=p)...(SERVICE_NAME=s)); the service
        // name is the database. No port given means PostgreSQL's default port.
        private static void SetDataSource(NpgsqlConnectionStringBuilder target, string dataSource)
        {
            string host, port, service;
            if (dataSource.Contains("("))
            {
                host = Find(dataSource, "HOST");
                port = Find(dataSource, "PORT");
                service = Find(dataSource, "SERVICE_NAME") ?? Find(dataSource, "SID");
            }
            else
            {
                // A plain net service name, such as an alias from tnsnames.ora, is taken here as
                // the host name, whereas Oracle's client would resolve it to a host, port and
                // service.
                var m = Regex.Match(dataSource.TrimStart('/'), @"^([^:/]*)(?::(\d+))?(?:/([^:/]*))?");
                host = m.Groups[1].Value;
                port = m.Groups[2].Success ? m.Groups[2].Value : null;
                service = m.Groups[3].Success ? m.Groups[3].Value : null;
            }
            target.Host = host;
            if (!string.IsNullOrEmpty(port))
                target.Port = int.Parse(port);
            if (!string.IsNullOrEmpty(service))
                target.Database = service;
        }

        private static string Find(string descriptor, string key)
        {
            var m = Regex.Match(descriptor, @"\(\s*" + key + @"\s*=\s*([^)\s]+)\s*\)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        public override string Database
        {
            get { return Inner.Database; }
        }

        public override string DataSource
        {
            get { return _dataSource; }
        }

        public override string ServerVersion
        {
            // Gives the PostgreSQL server's version string, not an Oracle release as Oracle's
            // client would.
            get { return Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return Inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public new OracleCommand CreateCommand()
        {
            return new OracleCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new OracleTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
