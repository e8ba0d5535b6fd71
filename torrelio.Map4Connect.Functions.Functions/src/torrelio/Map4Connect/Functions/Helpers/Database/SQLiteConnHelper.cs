using System.Collections.Generic;
using System.Data.SQLite;
using lorlaTra.Client.Data.Model;

namespace torrelio.Map4Connect.Functions.Helpers.Database
{
    /// <summary>
    /// One SQLite command on a database file: set the file, open, add parameters, set the script,
    /// then ExecuteScalar runs it and closes the connection.
    /// </summary>
    public class SQLiteConnHelper
    {
        private SQLiteConnection _connection;
        private SQLiteCommand _command;
        private readonly List<SQLiteParameter> _parameters = new List<SQLiteParameter>();

        public void SetConnection(string databaseFile)
        {
            _connection = new SQLiteConnection($"Data Source={databaseFile};Version=3;");
            _parameters.Clear();
        }

        public void OpenConnection()
        {
            _connection.Open();
        }

        public void AddParameters(DBParamsVO dbParams)
        {
            foreach (DBParamVO dbParam in dbParams.DBParams)
                _parameters.Add(new SQLiteParameter(dbParam.Name, dbParam.Value));
        }

        public void CreateCommand(string script)
        {
            _command = _connection.CreateCommand();
            _command.CommandText = script;
            _command.Parameters.AddRange(_parameters.ToArray());
        }

        /// <summary>The first value as text; "" when the script returns no row.</summary>
        public string ExecuteScalar()
        {
            try
            {
                return _command.ExecuteScalar()?.ToString() ?? string.Empty;
            }
            finally
            {
                _connection.Close();
            }
        }
    }
}
