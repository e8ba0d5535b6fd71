// Stands in for Oracle's client (Oracle.ManagedDataAccess): each execution builds an NpgsqlCommand with the same
// text (Npgsql reads Oracle's :name binds itself) and copies of the parameters, runs it on the connection's
// PostgreSQL session and copies output values back.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Every execution builds a new NpgsqlCommand from the current text, type, timeout, transaction
    /// and parameters. It turns a PL/SQL block into PostgreSQL text through PlSqlBlock, runs the
    /// command, and then copies each parameter value back by position.
    /// </summary>
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();
        private OracleConnection _connection;
        private OracleTransaction _transaction;

        public OracleCommand()
        {
            CommandText = string.Empty;
            CommandType = CommandType.Text;
            // The default timeout here is 30 seconds, unlike ODP.NET, where it is 0, meaning no
            // limit.
            CommandTimeout = 30;
        }

        public OracleCommand(string commandText, OracleConnection connection) : this()
        {
            CommandText = commandText;
            _connection = connection;
        }

        public bool BindByName { get; set; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (OracleConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (OracleTransaction)value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        private NpgsqlCommand Build()
        {
            var command = new NpgsqlCommand(CommandText, _connection == null ? null : _connection.Inner)
            {
                CommandType = CommandType,
                CommandTimeout = CommandTimeout,
                Transaction = _transaction == null ? null : _transaction.Inner
            };
            foreach (var p in _parameters.Items)
                command.Parameters.Add(p.ToNpgsql());
            if (PlSqlBlock.IsBlock(CommandText))
                command.CommandText = PlSqlBlock.ToPostgreSql(CommandText, command.Parameters);
            return command;
        }

        private void ReadBack(NpgsqlCommand command)
        {
            for (var i = 0; i < _parameters.Items.Count; i++)
                _parameters.Items[i].ReadBack(command.Parameters[i]);
        }

        public override int ExecuteNonQuery()
        {
            using (var command = Build())
            {
                var result = command.ExecuteNonQuery();
                ReadBack(command);
                return result;
            }
        }

        public override object ExecuteScalar()
        {
            using (var command = Build())
            {
                var result = command.ExecuteScalar();
                ReadBack(command);
                return result;
            }
        }

        public new OracleDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OracleDataReader ExecuteReader(CommandBehavior behavior)
        {
            var command = Build();
            var reader = new OracleDataReader(command.ExecuteReader(behavior));
            ReadBack(command);
            return reader;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public override void Prepare()
        {
        }

        /// <summary>
        /// Cancel does nothing here, unlike ODP.NET, where it asks the server to stop the running
        /// command.
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
