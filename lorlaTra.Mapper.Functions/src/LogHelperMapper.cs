/*
 * Rule function that writes a name and a value to the debug log through LogHelper and returns
 * null, so it is called for its side effect rather than for a mapped value.
 */
using System;
using lorlaTra.Client.Core.Controller.Logger;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class LogHelperMapper : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "LogHelperMapper"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função para logar valores.",
                ReturnDescription = "Sem retorno",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO { Name = "Nome", Description = "Nome da chave do log", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor", Description = "Valor a ser logado", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            var message = "Chamando função 'LogHelper', Nome: '{0}', Valor: '{1}'";
            // A null value is logged as an empty string, but the name at index 0 is converted with
            // ToString and must not be null.
            var value = pars[1] == null ? string.Empty : Convert.ToString(pars[1]);

            // Name and value fill the {0} and {1} placeholders of the message.
            LogHelper.Debug(message, new object[] { pars[0].ToString(), value });

            // The result is null whatever was logged.
            return null;
        }

        public override void Dispose() { }

        #endregion
    }
}
