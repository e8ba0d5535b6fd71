/*
 * Rule function that reads a Windows registry value: Execute passes the key path and value name
 * from pars to RegistryHelper.GetKeyValue and returns its result unchanged.
 */
using lorlaTra.Client.Core.Util;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class GetRegisterKeyValue : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "GetRegisterKeyValue"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que consulta valor da chave de registro do windows",
                ReturnDescription = "Retorna um valor de acordo com a consulta",
                ReturnType = TypeEnum.trtString
            };

            // The two parameters are read by position in Execute, path at index 0 and key name at
            // index 1, so their order here must stay the same.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "RegisterKeyPath", Description = "Caminho da chave de registro no Windows", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "RegisterKey", Description = "Nome da chave que será retornada", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // ToString is called on both entries, so a null argument throws before the registry is
            // read.
            return RegistryHelper.GetKeyValue(pars[0].ToString(), pars[1].ToString());
        }

        public override void Dispose() { }

        #endregion
    }
}
