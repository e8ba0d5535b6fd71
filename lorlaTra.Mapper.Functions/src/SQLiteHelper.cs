/*
 * Runs an SQL command against a SQLite database file and returns the first column of the first
 * result row as text. When a third parameter is present, Execute deserializes it as DBParamsVO XML
 * for bound parameters. ExecuteNonQuery then sets and opens the connection, expands placeholder
 * words, binds parameters and runs ExecuteScalar. The connection and command sit in instance
 * fields that each call replaces.
 */
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Data.Model;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using System.Data.SQLite;

namespace lorlaTra.Mapper.Functions
{
    public class SQLiteHelper : FunctionMember
    {
        /// <summary>
        /// Replaced on every ExecuteNonQuery call, so calls running at the same time on one
        /// instance share and overwrite these.
        /// </summary>
        SQLiteConnection _sqlConnection;
        SQLiteCommand _sqlCommand;

        private string _connectionString;
        public override string Name => "SQLiteHelper";
        public override string Category => "SpecificFunctions";
        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que executa scripts em banco.",
                ReturnDescription = "Retorna um valor de acordo com o script",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "ConnectionString", Description = "Parâmetro com o caminho do arquivo de banco.", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Command", Description = "Parâmetro com o script a ser executado.", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "DBParamsVO", Description = "[OPCIONAL] Parâmetro com o string XML de DBParamsVO para ser subtituído na query.", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                string result;
                // A third parameter takes this branch even when it is null; Convert.ToString turns
                // null into an empty string before deserializing.
                if (pars.Length > 2)
                {
                    var dbParams = SerializerHelper.XmlDeserialize<DBParamsVO>(Convert.ToString(pars[2]));

                    result = ExecuteNonQuery(pars[0].ToString(), pars[1].ToString(), dbParams);
                }
                else
                {
                    result = ExecuteNonQuery(pars[0].ToString(), pars[1].ToString());
                }
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, becomes the function's result.
                return ex.ToString();
            }
        }
        string ExecuteNonQuery(string connectionString, string command, DBParamsVO dbParams = null)
        {
            SetConnection(connectionString);

            _sqlConnection.Open();

            object result;

            // Only the command text is expanded; bound parameter values keep words such as "QUOTE"
            // unchanged.
            command = ReplaceCommand(command);

            _sqlCommand = _sqlConnection.CreateCommand();

            if (dbParams != null)
            {
                // Each DBParamVO's Name and Value become one SQLiteParameter, which binds to the
                // matching named placeholder in the command.
                foreach (DBParamVO dbParam in dbParams.DBParams)
                    _sqlCommand.Parameters.Add(new SQLiteParameter(dbParam.Name, dbParam.Value));
            }

            _sqlCommand.CommandText = command;

            // ExecuteScalar gives null when no row comes back, as with INSERT or UPDATE, so such
            // statements return an empty string.
            result = _sqlCommand.ExecuteScalar();

            _sqlConnection.Close();

            if (result == null) return string.Empty;

            return result.ToString();
        }

        private string ReplaceCommand(string command)
        {
            command = command.Replace("EQUAL", "=");
            command = command.Replace("VIRGULE", ",");
            command = command.Replace("COMMA", ",");
            command = command.Replace("QUOTE", "'");
            command = command.Replace("PERCENT", "%");

            return command;
        }

        public override void Dispose()
        {
        }
        private void SetConnection(string connectionString)
        {
            // The parameter is a file path, not a full connection string: "C:\data\app.db" becomes
            // "Data Source=C:\data\app.db;Version=3;".
            _connectionString = $"Data Source={connectionString};Version=3;";
            _sqlConnection = new SQLiteConnection(_connectionString);
        }
    }
}
