/*
 * Builds and edits owner entries of a MicroFlow configuration from four template owners, answers
 * per-owner lookups, and reads or writes four appSettings values in the running application's
 * config file. Initialize must run before any owner method, because those methods read the
 * template and current configurations it stores, and Instance hands every caller the same object
 * holding them. CreateEditNewOwner clones a template owner and keeps one environment's pair of URL
 * parameters. It then fills the connection string, certificate and proxy values, generates send
 * and return file-name patterns per workflow when needed, and finally replaces or appends the
 * owner in the current configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml;
using torrelio.MicroFlow.Model.Agent;
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Model;

namespace torrelio.ReInf.Settings.Utility
{
    public class ConfigUtil
    {
        /// <summary>
        /// Source of the owners cloned by GetTemplateOwner; it must hold owners with ids 1 to 4,
        /// one per TemplateEnum case.
        /// </summary>
        private MicroFlowConfig _configTemplate;
        /// <summary>
        /// Configuration that CreateEditNewOwner writes into and that GetCertificateName,
        /// GetConnectionString and GetProvider read.
        /// </summary>
        private MicroFlowConfig _configCurrent;
        private static ConfigUtil _instance;
        private static readonly object Lock = new object();

        /// <summary>
        /// Ids of the template owners inside _configTemplate, one for each database and file-format
        /// combination of TemplateEnum.
        /// </summary>
        private const int OwnerTXT_SQLServer = 1;
        private const int OwnerXML_SQLServer = 2;
        private const int OwnerTXT_Oracle = 3;
        private const int OwnerXML_Oracle = 4;

        private Action _refresh;

        /// <summary>
        /// Parameter names looked up in an owner's ConfigParameters; the template owners must
        /// already hold them, since this class only assigns values and never adds parameters.
        /// </summary>
        private const string CertificateParamName = "CERTIFICATENAME";

        private const string SqlServerParamName = "SQLSERVERCONNECTIONSTRING";

        private const string OracleParamName = "ORACLECONNECTIONSTRING";

        /// <summary>
        /// The lock makes concurrent first accesses create a single instance, so all callers share
        /// the configurations passed to Initialize.
        /// </summary>
        public static ConfigUtil Instance
        {
            get
            {
                lock (Lock)
                {
                    if (_instance == null)
                        _instance = new ConfigUtil();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Chama metodo Initialize do construtor para poder utilizar valores de owner no util.
        /// </summary>
        public void Initialize(MicroFlowConfig currentConfig, MicroFlowConfig configTemplate)
        {
            // Stores both configurations for later calls; CreateEditNewOwner adds or replaces
            // owners in currentConfig's Owners list.
            _configCurrent = currentConfig;
            _configTemplate = configTemplate;
        }

        /// <summary>
        /// Cria ou edita um novo Owner.
        /// </summary>
        public void CreateEditNewOwner(TemplateEnum template, 
                                       string urlReinf, string urlReinfRetorno, string name,
                                       string description, string connectionString,
                                       string certificateName, int fileFormat,
                                       bool useproxy, string proxyurl, string proxyuser,
                                       string proxypass, int OwnerId = 0, SendConfig sendConfig = null, ReturnConfig returnConfig = null, int integracaoReprocessamento = 0)
        {
            // A new owner is built even when editing, so on edit the stored owner is replaced
            // whole by this object and carries only what this method sets or copies from the
            // template.
            var owner = new Owner();
            var templateOwner = GetTemplateOwner(template);

            owner.Name = name;
            owner.Description = description;

            // When sendConfig or returnConfig is null, the owner keeps whatever send or return
            // configuration a new Owner starts with.
            if (sendConfig != null)
                owner.SendConfiguration = sendConfig;

            if (returnConfig != null)
                owner.ReturnConfiguration = returnConfig;

            owner.WorkFlows.AddRange(templateOwner.WorkFlows);
            owner.ConfigParameters.AddRange(templateOwner.ConfigParameters);

            // Only the exact homologation pair selects HML; any other combination, such as
            // URL_REINF_HML with URL_REINF_RETORNO_PRD, takes the PRD branch. The chosen pair is
            // renamed to URL_REINF and URL_REINF_RETORNO and the other pair is removed, so the
            // template must hold all four names or FindIndex returns -1 and the indexer throws.
            if (urlReinf.Equals("URL_REINF_HML") && urlReinfRetorno.Equals("URL_REINF_RETORNO_HML"))
            {
                owner.ConfigParameters[owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_HML")].Name = "URL_REINF";
                owner.ConfigParameters[owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_RETORNO_HML")].Name = "URL_REINF_RETORNO";
                owner.ConfigParameters.RemoveAt(owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_PRD"));
                owner.ConfigParameters.RemoveAt(owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_RETORNO_PRD"));
            }
            else
            {
                owner.ConfigParameters[owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_PRD")].Name = "URL_REINF";
                owner.ConfigParameters[owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_RETORNO_PRD")].Name = "URL_REINF_RETORNO";
                owner.ConfigParameters.RemoveAt(owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_HML"));
                owner.ConfigParameters.RemoveAt(owner.ConfigParameters.FindIndex(x => x.Name == "URL_REINF_RETORNO_HML"));
            }
            

            // SetConnectionString picks the parameter name by template, which later decides the
            // provider reported by GetProvider.
            SetConnectionString(template, owner, connectionString);
            SetConfigParamValue(owner, CertificateParamName, certificateName);

            // Here owner.SendConfiguration is sendConfig itself, so patterns are generated only
            // when the caller passed a send configuration with no MicroFlowConfigurations; a
            // passed list with entries is kept as is.
            if (sendConfig != null && (owner.SendConfiguration?.MicroFlowConfigurations == null || owner.SendConfiguration?.MicroFlowConfigurations?.Count == 0))
                SetSendMicroFlowConfigurations(owner, fileFormat);

            // Same rule for the return configuration.
            if (returnConfig != null && (owner.ReturnConfiguration?.MicroFlowConfigurations == null || owner.ReturnConfiguration?.MicroFlowConfigurations?.Count == 0))
                SetReturnMicroFlowConfigurations(owner, fileFormat);

            // Stored as text, for example 0 becomes "0".
            SetConfigParamValue(owner, "RETORNO_INTEGRACAO", integracaoReprocessamento.ToString());

            // bool.ToString gives True or False, lowered here to true or false.
            SetConfigParamValue(owner, "USEPROXY", useproxy.ToString().ToLower());
            SetConfigParamValue(owner, "PROXYURL", proxyurl);
            SetConfigParamValue(owner, "PROXYUSER", proxyuser);
            SetConfigParamValue(owner, "PROXYPASS", proxypass);


            // A positive OwnerId edits: an owner with that id must exist in _configCurrent,
            // otherwise FindIndex returns -1 and the assignment throws.
            if (OwnerId > 0)
            {
                owner.Id = OwnerId;
                var index = _configCurrent.Owners.FindIndex(o => o.Id == OwnerId);
                _configCurrent.Owners[index] = owner;
            }
            else
            {
                // New ids continue after the highest one: ids 1, 2 and 5 give 6, and an empty list
                // gives 1; gaps are not reused.
                if (_configCurrent.Owners.Count > 0)
                    owner.Id = _configCurrent.Owners.Max(o => o.Id) + 1;
                else
                    owner.Id = 1;
                _configCurrent.Owners.Add(owner);
            }
        }

        /// <summary>
        /// Returns Clone(false) of the template owner for the given template; First throws
        /// InvalidOperationException if _configTemplate lacks that id, and a value outside the four
        /// cases yields null.
        /// </summary>
        private Owner GetTemplateOwner(TemplateEnum template)
        {
            switch (template)
            {
                case TemplateEnum.SQLServer_TXT:
                    return _configTemplate.Owners.Where(o => o.Id == OwnerTXT_SQLServer).First().Clone(false);
                case TemplateEnum.SQLServer_XML:
                    return _configTemplate.Owners.Where(o => o.Id == OwnerXML_SQLServer).First().Clone(false);
                case TemplateEnum.Oracle_TXT:
                    return _configTemplate.Owners.Where(o => o.Id == OwnerTXT_Oracle).First().Clone(false);
                case TemplateEnum.Oracle_XML:
                    return _configTemplate.Owners.Where(o => o.Id == OwnerXML_Oracle).First().Clone(false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Oracle templates fill the Oracle parameter and SQL Server templates the SQL Server one;
        /// GetConnectionString and GetProvider tell the provider apart by which of these names the
        /// owner holds.
        /// </summary>
        private void SetConnectionString(TemplateEnum template, Owner owner , string connectionString)
        {
            switch (template)
            {
                case TemplateEnum.SQLServer_TXT:
                case TemplateEnum.SQLServer_XML:
                    SetConfigParamValue(owner, SqlServerParamName, connectionString);
                    break;
                case TemplateEnum.Oracle_TXT:
                case TemplateEnum.Oracle_XML:
                    SetConfigParamValue(owner, OracleParamName, connectionString);
                    break;
            }
        }

        /// <summary>
        /// Sets the first parameter with this exact name; a missing name gives index -1 and the
        /// list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetConfigParamValue(Owner owner, string paramName, string paramValue)
        {
            var index = owner.ConfigParameters.FindIndex(c => c.Name == paramName);
            owner.ConfigParameters[index].Value = paramValue;
        }

        /// <summary>
        /// Replaces any existing send list with one entry per workflow, of the same kind, matching
        /// files by the digits of the workflow name.
        /// </summary>
        private void SetSendMicroFlowConfigurations(Owner owner, int fileFormat)
        {
            owner.SendConfiguration.MicroFlowConfigurations = new List<MicroFlowConfiguration>();
            foreach (var workFlow in owner.WorkFlows)
            {
                var microFlow = new MicroFlowConfiguration();
                microFlow.WorkFlowKind = workFlow.WorkFlowKind;
                // Non-digits are stripped from the name: a workflow named R-2010 yields *_2010.txt
                // when fileFormat is 0 and *_2010.xml for any other value.
                microFlow.SearchNamePattern = $"*_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}{(fileFormat == 0 ? ".txt" : ".xml")}";
                owner.SendConfiguration.MicroFlowConfigurations.Add(microFlow);
            }
        }

        private void SetReturnMicroFlowConfigurations(Owner owner, int fileFormat)
        {
            // Builds one return entry per workflow whose SaveNamePattern has an expression part
            // followed by an underscore and the workflow name's digits.
            owner.ReturnConfiguration.MicroFlowConfigurations = new List<MicroFlowConfiguration>();

            foreach (var workFlow in owner.WorkFlows)
            {
                var microFlow = new MicroFlowConfiguration();
                microFlow.WorkFlowKind = workFlow.WorkFlowKind;
                microFlow.SaveNamePattern = fileFormat == (int)FormatType.Txt ? $"{{valuetxt|;§2000§1|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.txt" : $"{{xpath|/Reinf/retornoLoteEventos/retornoEventos/evento/@id|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.xml";
                if (fileFormat == (int)FormatType.Txt)
                {
                    // Doubled braces in the interpolated string emit literal braces, so workflow
                    // R-2010 gives {valuetxt|;§2000§1|}_2010.txt.
                    microFlow.SaveNamePattern = $"{{valuetxt|;§2000§1|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.txt";

                    // Workflows of kind 11 use a different valuetxt expression.
                    if (workFlow.WorkFlowKind == 11)
                        microFlow.SaveNamePattern = $"{{valuetxt|;§1300§4|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.txt";
                }
                else
                {
                    microFlow.SaveNamePattern = $"{{xpath|/Reinf/retornoLoteEventos/retornoEventos/evento/@id|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.xml";

                    // Kind 11 takes the evtTotalContrib path instead of the event id attribute.
                    if (workFlow.WorkFlowKind == 11)
                        microFlow.SaveNamePattern = $"{{xpath|/Reinf/evtTotalContrib/infoRecEv/idEv|}}_{Regex.Replace(workFlow.Name, "[^0-9]+", string.Empty)}.xml";

                }

                owner.ReturnConfiguration.MicroFlowConfigurations.Add(microFlow);
            }
        }

        /// <summary>
        /// Both First calls throw InvalidOperationException when no owner has this id or the owner
        /// lacks the certificate parameter.
        /// </summary>
        public string GetCertificateName(int ownerId)
        {
            var owner = _configCurrent.Owners.Where(o => o.Id == ownerId).First();
            var certificateName = owner?.ConfigParameters.Where(c => c.Name == CertificateParamName).First()?.Value;
            return certificateName;
        }
        public string GetConnectionString(int ownerId)
        {
            // First throws InvalidOperationException for an unknown id.
            var owner = _configCurrent.Owners.Where(o => o.Id == ownerId).First();
            var indexOracle = owner.ConfigParameters.FindIndex(c => c.Name == OracleParamName);

            // An owner holds either the Oracle or the SQL Server parameter; without the Oracle one the
            // SQL Server parameter is read.
            if (indexOracle >= 0)
            {
               return owner.ConfigParameters[indexOracle].Value;
            }
            else
            {
                var indexSQLServer = owner.ConfigParameters.FindIndex(c => c.Name == SqlServerParamName);
                return owner.ConfigParameters[indexSQLServer].Value;
            }
        }

        /// <summary>
        /// Uses the same index test as GetConnectionString, so both always agree on the provider.
        /// </summary>
        public DatabaseType GetProvider(int ownerId)
        {
            var owner = _configCurrent.Owners.Where(o => o.Id == ownerId).First();
            var indexOracle = owner.ConfigParameters.FindIndex(c => c.Name == OracleParamName);

            if (indexOracle >= 0)
                return DatabaseType.Oracle;
            else
                return DatabaseType.SqlServer;
        }

        //Leitura do app.config do webapi
        public ReinfWebApiData GetDataFromAppConfig()
        {
            // Loads the config file of the current AppDomain and copies four appSettings values by
            // key; a key that is not present yields an empty string.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            ReinfWebApiData reinfWebApiData = new ReinfWebApiData();

            reinfWebApiData.AuthBaseApi = ReturnAttributeValue("/configuration/appSettings/add[@key=\"AuthBaseApi\"]/@value", xmlDoc);
            reinfWebApiData.UserBaseApi = ReturnAttributeValue("/configuration/appSettings/add[@key=\"UserBaseApi\"]/@value", xmlDoc);
            reinfWebApiData.Email = ReturnAttributeValue("/configuration/appSettings/add[@key=\"Email\"]/@value", xmlDoc);
            reinfWebApiData.Password = ReturnAttributeValue("/configuration/appSettings/add[@key=\"Password\"]/@value", xmlDoc);

            return reinfWebApiData;
        }
        private string ReturnAttributeValue(string xPath, XmlDocument xmlDoc)
        {           
            // The XPath ends in @value, so the selected node is an attribute, or null when no add
            // element has that key.
            var attributeValue = (XmlAttribute)xmlDoc.SelectSingleNode(xPath);           
            if (attributeValue != null)
                return attributeValue.Value;

            return string.Empty;
        }
        //Escrita do app.config do webapi
        public void SetValueToAppConfig(ReinfWebApiData reinfWebapiData)
        {
            // Loads, updates and saves back the same file; keys absent from the file are skipped
            // rather than created.
            XmlDocument xmlDoc = new XmlDocument();
            var configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            xmlDoc.Load(configFile);

            SetValueToAttibute("/configuration/appSettings/add[@key=\"AuthBaseApi\"]/@value", reinfWebapiData.AuthBaseApi, xmlDoc);
            SetValueToAttibute("/configuration/appSettings/add[@key=\"UserBaseApi\"]/@value", reinfWebapiData.UserBaseApi, xmlDoc);
            SetValueToAttibute("/configuration/appSettings/add[@key=\"Email\"]/@value", reinfWebapiData.Email, xmlDoc);
            SetValueToAttibute("/configuration/appSettings/add[@key=\"Password\"]/@value", reinfWebapiData.Password, xmlDoc);

            xmlDoc.Save(configFile);
        }
        private void SetValueToAttibute(string xPath, string value, XmlDocument xmlDoc)
        {
            var attributeValue = (XmlAttribute)xmlDoc.SelectSingleNode(xPath);

            if (attributeValue != null)
                attributeValue.Value = value;
        }
    }
}
