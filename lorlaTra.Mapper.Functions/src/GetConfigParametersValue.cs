/*
 * Reads a named setting from the configuration parameters. It prefers the shared ConfigPrmHelper
 * instance and otherwise falls back to a ConfigParameters.xml file located through the registry.
 * Execute passes the name, plus an optional registry subkey, to GetValueByConfig and swallows
 * every exception, so callers get the value or an empty string. The fallback reads the file on
 * each call and leaves the shared helper as it was.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.Core.Util;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;

namespace lorlaTra.Mapper.Functions
{
    public class GetConfigParametersValue : FunctionMember
    {
        public override string Name => "GetConfigParametersValue";
        public override string Category => "SpecificFunctions";
        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função para capturar um valor do ConfigParameters.",
                ReturnDescription = "Retorna um valor do xml de configuração.",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "ParameterName", Description = "Parâmetro com o nome do valor a ser capturado", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            string result = string.Empty;
            
            try
            {
                // Reads an optional second parameter as the registry subkey; the signature
                // declares only one, which is enough when the shared helper is initialised.
                result = GetValueByConfig(pars[0].ToString(), pars.Length > 1 ? pars[1]?.ToString() : null);
            }
            catch (Exception)
            {
            }

            return result;
        }

        private string GetValueByConfig(string valueSearch, string registreKey)
        {
            string result;

            // When the helper reports itself initialised, its FindValue result is returned as is,
            // and neither the registry nor the file is touched.
            if (ConfigPrmHelper.Instance.ConfigInitialized())
            {
                result = ConfigPrmHelper.Instance.FindValue(valueSearch);
            }
            else
            {
                // The subkey is looked up under HKEY_LOCAL_MACHINE. A null subkey makes this line
                // throw, and a missing one makes the next line throw; Execute turns either into an
                // empty string.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(registreKey);
                // PathInstall is treated as a file path. "C:\App\app.exe" gives the folder
                // "C:\App\ConfigParameters", while a bare folder value "C:\App" gives
                // "C:\ConfigParameters".
                string directory = Path.Combine(Path.GetDirectoryName(key.GetValue("PathInstall").ToString()), "ConfigParameters");

                if (Directory.Exists(directory))
                {
                    string pathFullConfigParameters = Path.Combine(directory, "ConfigParameters.xml");

                    if (File.Exists(pathFullConfigParameters))
                    {
                        try
                        {
                            string xmlConfigParameters = File.ReadAllText(pathFullConfigParameters);
                            var configParameters = SerializerHelper.XmlDeserialize<lorlaTra.Client.Interface.Model.XmlConfiguration.ConfigParameters>(xmlConfigParameters);
                            // Names here match exactly and case-sensitively. When nothing matches,
                            // the next line throws and the catch below returns empty.
                            ParameterVO parameterFound = configParameters.Parameter.FirstOrDefault(x => x.Name == valueSearch);
                            result = parameterFound.Value;
                        }
                        catch (Exception)
                        {
                            result = string.Empty;
                        }
                        return result;
                    }
                }
                // Reached when the folder or the file is missing.
                result = string.Empty;
            }

            return result;
        }

        public override void Dispose()
        {
        }
    }
}
