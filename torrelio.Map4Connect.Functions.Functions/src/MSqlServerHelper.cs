/*
 * Runs a SQL Server command through DAOHelper. Execute takes a connection string and a script,
 * rewrites placeholder words in the script into SQL punctuation with ReplaceCommand, and returns
 * whatever DAOHelper.ExecuteCommand yields. An exception from rewriting or executing becomes an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Helpers.Database;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class MSqlServerHelper : FunctionMemberImpl
    {
        /// <summary>
        /// Supplied by the second constructor or created by the parameterless one; all database
        /// access goes through it.
        /// </summary>
        private readonly DAOHelper _daoHelper;

        [ExcludeFromCodeCoverage]
        public MSqlServerHelper()
        {
            _daoHelper = new DAOHelper();
        }

        [ExcludeFromCodeCoverage]
        public MSqlServerHelper(DAOHelper daohelper)
        {
            _daoHelper = daohelper;
        }

        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "MSqlServerHelper"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Executa scripts em banco SQLServer"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna um valor de acordo com o script"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "ConnectionString", Description = "String de Conexão com Banco", Required = true },
                        new FunctionParameterInfo{ Name = "Script", Description = "Script a ser executado", Required = true }
                    };
            }
        }

        public override object Execute(object[] pars)
        {
            // These reads are outside the try block, so a null or missing argument throws to the
            // caller.
            var connectionString = pars[0].ToString();
            var nameScript = pars[1].ToString();

            try
            {
                nameScript = ReplaceCommand(nameScript);

                var returnValue = _daoHelper.ExecuteCommand(connectionString, nameScript);
                return returnValue;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Turns words into characters: EQUAL to =, VIRGULE and COMMA to a comma, QUOTE to ' and
        /// PERCENT to %. For example, NAME EQUAL QUOTEXQUOTE becomes NAME = 'X'.
        /// </summary>
        private string ReplaceCommand(string command)
        {
            // Replace is ordinal and case-sensitive and also matches inside longer words, so an
            // identifier containing one of these words is rewritten as well.
            command = command.Replace("EQUAL", "=");
            command = command.Replace("VIRGULE", ",");
            command = command.Replace("COMMA", ",");
            command = command.Replace("QUOTE", "'");
            command = command.Replace("PERCENT", "%");
            return command;
        }
        
    }
}
