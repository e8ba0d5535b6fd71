/*
 * Exposes a mapper function that returns the value of a named configuration parameter. It asks
 * ConfigPrmHelper when that helper reports it is initialized. Otherwise it reads
 * MicroFlowConfig.xml from a Config folder derived from the application base directory and
 * deserializes its ConfigParameters section. Any failure on either path yields an empty string, so
 * a missing name and a broken file look the same to callers.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using lorlaTra.Client.Core.Util;
    using lorlaTra.Client.Interface.Model.XmlConfiguration;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class GetMicroFlowConfigParametersValue : FunctionMember
    {
        public override string Name
        {
            get { return "GetMicroFlowConfigParametersValue"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            
            //Defina informações da função
            var signature = new SignatureFunction
                                {
                                    Description = "Função para capturar um valor do ConfigParameters do MicroFlow.",
                                    ReturnDescription = "Retorna um valor do xml de configuração.",
                                    ReturnType = TypeEnum.String
                                };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "ParameterName", Description = "Parâmetro com o nome do valor a ser capturado", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);

        }

        public override object Execute(object[] pars)
        {
            var returnValue = string.Empty;

            try
            {
                // Exceptions, including those from a null or missing parameter, are swallowed here
                // and leave the empty result.
                returnValue = this.GetValueByConfig(pars[0].ToString());
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        private string GetValueByConfig(string valueSearch)
        {
            string result;
            if (ConfigPrmHelper.Instance.ConfigInitialized())
            {
                result = ConfigPrmHelper.Instance.FindValue(valueSearch);
            }
            else
            {
                // With a base directory of C:\app\bin\, the first GetDirectoryName only drops the
                // trailing separator and gives C:\app\bin. The second gives C:\app, so the file
                // read is C:\app\Config\MicroFlowConfig.xml.
                var path = Path.GetDirectoryName(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory));
                var pathConfigFile = Path.Combine(path, "Config");

                // This fallback reads and parses the file on every call and does not initialize
                // ConfigPrmHelper.
                if (Directory.Exists(pathConfigFile))
                {
                    var file = Path.Combine(pathConfigFile, "MicroFlowConfig.xml");
                    if (File.Exists(file))
                    {
                        string configXml;
                        try
                        {
                            configXml = File.ReadAllText(file);
                            var doc = new XmlDocument();
                            // With no resolver the parser does not fetch external DTDs or entities
                            // referenced by the file.
                            doc.XmlResolver = null;
                            doc.LoadXml(configXml);

                            // If the section is absent this returns null and OuterXml throws, and
                            // the catch turns that into an empty string.
                            var configParentNode = doc.SelectSingleNode("/MicroFlowConfig/Owner/ConfigParameters");
                            ConfigParameters configParameters = SerializerHelper.XmlDeserialize<ConfigParameters>(configParentNode.OuterXml);

                            // Names match exactly and case-sensitively, and the first match wins.
                            // No match leaves configParm null, so reading Value throws and the
                            // result is empty.
                            ConfigParameter configParm = ((from x in configParameters.ConfigParameter
                                                           where x.Name == valueSearch
                                                           select x).FirstOrDefault<ConfigParameter>());

                            result = configParm.Value;
                        }
                        catch (Exception)
                        {
                            result = string.Empty;
                        }

                        return result;
                    }
                }
                return string.Empty;
            }

            return result;
        }

        public override void Dispose()
        {
            
        }
    }
}
