/*
 * Mapper function that reads a value from the Windows registry. Execute takes a key path and a
 * value name, delegates the lookup to the RegistryHelper held in _registerKeyValueHelper, and
 * returns an empty string if that call throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class GetRegisterKeyValue : FunctionMemberImpl
    {
        /// <summary>
        /// Set once by either constructor: the parameterless one creates its own RegistryHelper,
        /// and the other uses the instance supplied.
        /// </summary>
        private readonly RegistryHelper _registerKeyValueHelper;

        [ExcludeFromCodeCoverage]
        public GetRegisterKeyValue()
        {
            _registerKeyValueHelper = new RegistryHelper();
        }

        [ExcludeFromCodeCoverage]
        public GetRegisterKeyValue(RegistryHelper registerKeyValueHelper)
        {
            _registerKeyValueHelper = registerKeyValueHelper;
        }

        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "GetRegisterKeyValue"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Consulta valor da chave de registro do windows"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna um valor de acordo com a consulta"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                {
                    new FunctionParameterInfo{ Name = "Caminho da Chave", Description = "Caminho da chave de registro no Windows", Required = true },
                    new FunctionParameterInfo{ Name = "Chave", Description = "Nome da chave que será retornada", Required = true },
                };
            }
        }

        public override object Execute(object[] pars)
        {
            var returnValue = string.Empty;
            // Both arguments are converted with ToString before the try block. A null or missing
            // argument therefore throws to the caller instead of producing an empty result.
            var registerKey = pars[0].ToString();
            var registerName = pars[1].ToString();

            try
            {
                // Whatever GetRegistryHelper returns is passed back as is.
                returnValue = _registerKeyValueHelper.GetRegistryHelper(registerKey, registerName);

            }
            catch (Exception)
            {
                // returnValue still holds the empty string from its initialization, because the
                // assignment in the try block never completed.
                return returnValue;
            }
            return returnValue;
        }
    }
}
