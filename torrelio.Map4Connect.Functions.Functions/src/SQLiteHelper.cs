/*
 * Runs a SQL command against a SQLite database through SQLiteConnHelper and returns the scalar
 * result as a string. Execute optionally deserializes a DBParamsVO from XML in the third argument.
 * ExecuteNonQuery then sets and opens the connection, adds parameters, rewrites placeholder words
 * in the command, creates it and runs it as a scalar. Exceptions inside Execute's try come back as
 * the exception text instead of being thrown.
 */
using torrelio.Map4Connect.Functions.Constants;
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Helpers.Database;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using lorlaTra.Client.Data;
using lorlaTra.Client.Data.Model;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class SQLiteHelper : FunctionMemberImpl
    {
        /// <summary>
        /// One connection helper per instance, reused across calls; each call sets its connection
        /// again. The second constructor lets the caller supply the helper.
        /// </summary>
        private readonly SQLiteConnHelper _sqliteHelper;

        [ExcludeFromCodeCoverage]
        public SQLiteHelper()
        {
            _sqliteHelper = new SQLiteConnHelper();
        }

        [ExcludeFromCodeCoverage]
        public SQLiteHelper(SQLiteConnHelper sqliteHelper)
        {
            _sqliteHelper = sqliteHelper;
        }

        [ExcludeFromCodeCoverage]
        public override string Name => "SQLiteHelper";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Executa scripts no banco de dados";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor de acordo com o script";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "ConnectionString", Description = "Parâmetro com o caminho do arquivo de banco.", Required = true},
            new FunctionParameterInfo{Name = "Command", Description = "Parâmetro com o script a ser executado.", Required = true},
            new FunctionParameterInfo{Name = "DBParamsVO", Description = "[OPCIONAL] Parâmetro com o string XML de DBParamsVO para ser subtituído na query.", Required = true}
        };
        public override object Execute(params object[] pars)
        {
            // This conversion runs before the try, so a null third argument throws
            // NullReferenceException to the caller.
            var dbParams = pars.Length > 2 ? pars[2].ToString() : null;

            try
            {
                string response;

                if (pars.Length > 2)
                {
                    var dbParamsVO = XmlHelper.XmlDeserialize<DBParamsVO>(dbParams);
                    response = ExecuteNonQuery(pars[0].ToString(), pars[1].ToString(), dbParamsVO);
                }
                else
                {
                    response = ExecuteNonQuery(pars[0].ToString(), pars[1].ToString(), null);
                }

                return response;
            }
            catch(Exception ex)
            {
                // The full ex.ToString() text, including the stack trace, is returned in place of
                // a result, so the return value is a string either way.
                return ex.ToString();
            }
        }
        public string ExecuteNonQuery(string connectionString, string command, DBParamsVO dbParams = null)
        {
            // Calls run in this order: the connection is set and opened, parameters are added when
            // present, then the command is rewritten, created and executed as a scalar.
            _sqliteHelper.SetConnection(connectionString);
            _sqliteHelper.OpenConnection();
            if (dbParams != null)
                _sqliteHelper.AddParameters(dbParams);
            
            command = ReplaceCommand(command);
            _sqliteHelper.CreateCommand(command);

            return _sqliteHelper.ExecuteScalar();
        }

        /// <summary>
        /// Replacement is plain, case-sensitive substring matching over the whole text, so
        /// "aEQUALb" becomes "a=b" and "EQUALS" becomes "=S"; VIRGULE and COMMA both map to a
        /// comma.
        /// </summary>
        private string ReplaceCommand(string command)
        {
            command = command.Replace("EQUAL", "=");
            command = command.Replace("VIRGULE", ",");
            command = command.Replace("COMMA", ",");
            command = command.Replace("QUOTE", "'");
            command = command.Replace("PERCENT", "%");
            
            return command;
        }
    }
}
