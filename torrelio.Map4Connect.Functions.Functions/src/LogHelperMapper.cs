/*
 * Writes a debug entry pairing a key name with a value. It uses the LogHelper type imported by
 * this file, not the instance-based LogHelper of torrelio.MicroFlow.Logging.
 */
using System;
using lorlaTra.Client.Core.Controller.Logger;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    /// <summary>
    /// Mapper function registered as "LogHelperMapper" that logs a name and a value and always
    /// returns null.
    /// </summary>
    public class LogHelperMapper : FunctionMemberImpl
    {        
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "LogHelperMapper"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Cria logs de acordo com os valores passados"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Sem retorno"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                {
                    new FunctionParameterInfo{ Name = "Nome", Description = "Nome da chave do log", Required = true },
                    new FunctionParameterInfo{ Name = "Valor", Description = "Valor a ser logado", Required = true },
                };
            }
        }

        [ExcludeFromCodeCoverage]
        public override object Execute(object[] pars)
        {
            // ToString is called on the name directly, so a null or missing first argument throws.
            var nameKey = pars[0].ToString();
            object valueKey = pars[1];

            var logMsg = "Chamando função 'LogHelper', Nome: '{0}', Valor: '{1}'";
            // A null value is logged as an empty string rather than failing. Any other value goes
            // through Convert.ToString, so 12.5 becomes its current-culture text.
            var value = valueKey == null ? string.Empty : Convert.ToString(valueKey);

            // The arguments are passed as an explicit object array that fills the {0} and {1}
            // placeholders in logMsg.
            LogHelper.Debug(logMsg, new object[] { nameKey, value });

            return null;
        }        
    }
}
