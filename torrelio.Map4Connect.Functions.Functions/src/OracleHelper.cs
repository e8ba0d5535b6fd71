/*
 * Runs a query against an Oracle database. Execute rewrites placeholder words in the query into
 * SQL punctuation and passes the connection string and query to
 * OracleHelperConnHelper.ExecuteCommand, returning its result directly. Unlike MSqlServerHelper,
 * nothing is caught, so connection or query errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Helpers.Database;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class OracleHelper : FunctionMemberImpl
    {
        /// <summary>
        /// Created by the parameterless constructor or supplied through the other one; every query
        /// runs through it.
        /// </summary>
        private readonly OracleHelperConnHelper _oracleHelper;

        [ExcludeFromCodeCoverage]
        public OracleHelper(OracleHelperConnHelper oracleHelper)
        {
            _oracleHelper = oracleHelper;
        }

        [ExcludeFromCodeCoverage]
        public OracleHelper()
        {
            _oracleHelper = new OracleHelperConnHelper();
        }


        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "OracleHelper"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Realiza execução de query em banco de dados Oracle."; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna o resultado da query executada."; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "ConnectionString", Description = "Parâmetro com as credenciais de conexão com o bando Oracle", Required = true },
                        new FunctionParameterInfo{ Name = "Query", Description = "Parâmetro com a query que deve ser executada", Required = true }
                    };
            }
        }

        public override object Execute(object[] pars)
        {
            // The query, the second argument, is read and rewritten before the connection string,
            // the first. A null in either throws NullReferenceException.
            var query = ReplaceCommand(pars[1].ToString());
            var conn = pars[0].ToString();

            var returnValue = _oracleHelper.ExecuteCommand(conn, query);

            return returnValue;
        }

        /// <summary>
        /// Same word-to-character mapping as MSqlServerHelper but without VIRGULE, which stays in
        /// the query unchanged. For example, WHERE NOME EQUAL QUOTEXQUOTE becomes WHERE NOME = 'X'.
        /// Matching is case-sensitive and also hits these words inside longer identifiers.
        /// </summary>
        private string ReplaceCommand(string command)
        {
            command = command.Replace("EQUAL", "=");
            command = command.Replace("COMMA", ",");
            command = command.Replace("QUOTE", "'");
            command = command.Replace("PERCENT", "%");
            return command;
        }
    }
}
