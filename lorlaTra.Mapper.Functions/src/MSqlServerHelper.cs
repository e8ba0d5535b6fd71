/*
 * Runs an SQL command through DAOHelper, using the connection string and command from the two
 * parameters, after expanding placeholder words in the command. Any exception gives an empty
 * string.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class MSqlServerHelper : FunctionMember
    {
        public override string Name => "MSqlServerHelper";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que executa scripts em banco SQLServer",
                ReturnDescription = "Retorna um valor de acordo com o script",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "ConnectionString", Description = "String de Conexão com Banco", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Command", Description = "Parâmetro com o script a ser executado.", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                // Each call creates its own DAOHelper.
                DAOHelper dAOHelper = new DAOHelper();

                string command = ReplaceCommand(pars[1].ToString());

                string connectionString = pars[0].ToString();

                // Whatever ExecuteCommand returns is passed back as is; null goes in as its third
                // argument.
                object result = dAOHelper.ExecuteCommand(connectionString, command, null);

                return result;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string ReplaceCommand(string command)
        {
            // Words are replaced by plain substring matching, in this order. So "id EQUAL
            // QUOTEaQUOTE" becomes "id = 'a'", and a longer word containing a placeholder, such as
            // "EQUALS", turns into "=S".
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
    }
}
