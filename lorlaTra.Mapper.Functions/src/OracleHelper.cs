/*
 * Runs one SQL command against an Oracle database and returns its scalar result as a string.
 * Execute reads the connection string and the command from the engine's parameter array.
 * ReplaceCommand first turns placeholder words in the command into punctuation. ExecuteCommand
 * then opens a new connection for each call and disposes it when done.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class OracleHelper : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "OracleHelper"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que executa scripts em banco Oracle",
                ReturnDescription = "Retorna um valor de acordo com o script",
                ReturnType = TypeEnum.trtString
            };

            // The order of these AddParameter calls fixes the indices Execute reads: pars[0] is
            // the connection string and pars[1] is the command.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "ConnectionString", Description = "String de Conexão com Banco", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Command", Description = "Parâmetro com o script a ser executado.", Type = TypeEnum.trtString });


            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                var command = ReplaceCommand(pars[1].ToString());
                var connectionString = pars[0].ToString();
                var response = ExecuteCommand(connectionString, command);

                return response;
            }
            catch (Exception)
            {
                throw;
            }

        }

        private string ExecuteCommand(string connectionString, string commandStr)
        {
            using (OracleConnection cn = new OracleConnection(connectionString))
            {
                cn.Open();

                using (OracleCommand cmd = new OracleCommand(commandStr, cn))
                {
                    // ExecuteScalar yields the first column of the first row; no rows (null) or a
                    // database NULL (DBNull) both come back as an empty string through
                    // Convert.ToString.
                    return Convert.ToString(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// The words are replaced anywhere in the text, including inside longer words, e.g. "ID
        /// EQUAL QUOTEaQUOTE" becomes "ID = 'a'"; VIRGULE and COMMA both give a comma.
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

        public override void Dispose() { }

        #endregion
    }
}
