/*
 * Upgrades the MicroFlowConfig.xml in the directory given as the first argument, taking new values
 * from MicroFlowConfigTemplate.xml in the same directory. Main loads both files into static
 * fields. UpdateLayoutVersion then moves configs whose version lacks "2.1.5" to the new layout,
 * taking values from the template owner that matches each owner. VerifyExistingEvent2055InConfig
 * then adds event-2055 workflow configurations where they are absent. The template owner is chosen
 * by database (Oracle when the owner has an ORACLECONNECTIONSTRING parameter) and by format (TXT
 * when its first workflow's components file name contains "PadraoTXT"). Every method reads the
 * static fields that Main sets.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using torrelio.MicroFlow.Model.Agent;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Util;

namespace UpdateConfigVersion2150
{
    internal class Program
    {
        private static MicroFlowConfig _config;
        private static MicroFlowConfig _configTemplate;
        private static string _configPath;
        private static string _configTemplatePath;
        /// <summary>
        /// An owner whose parameters include this name is treated as Oracle; any other owner is
        /// treated as SQL Server.
        /// </summary>
        private const string OracleParamName = "ORACLECONNECTIONSTRING";
        /// <summary>
        /// Owner Ids in the template config, one for each database and format pair, looked up by
        /// GetTemplateOwner.
        /// </summary>
        private const int OwnerTXT_SQLServer = 1;
        private const int OwnerXML_SQLServer = 2;
        private const int OwnerTXT_Oracle = 3;
        private const int OwnerXML_Oracle = 4;
        private static string _path;

        static void Main(string[] args)
        {
            try
            {
                _path = args[0];
                _configPath = Path.Combine(_path, "MicroFlowConfig.xml");
                _configTemplatePath = Path.Combine(_path, "MicroFlowConfigTemplate.xml");
                Console.WriteLine("Path: {0}", _path);

                // When the config file is absent, nothing happens and the exit code stays 0; when
                // only the template is missing, the read throws and reaches the catch below.
                if (File.Exists(_configPath))
                {
                    _config = XmlHelper.XmlDeserialize<MicroFlowConfig>(File.ReadAllText(_configPath));
                    _configTemplate = XmlHelper.XmlDeserialize<MicroFlowConfig>(File.ReadAllText(_configTemplatePath));
                    
                    // The version update runs first, so the 2055 check sees either the upgraded
                    // config or, after a failed upgrade, the copy reloaded from disk.
                    UpdateLayoutVersion();
                    VerifyExistingEvent2055InConfig();
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing path argument, is reported with a failure exit
                // code.
                Console.Error.WriteLine("Error: {0}", e.Message);
                Environment.ExitCode = 1;
            }
        }

        private static void VerifyExistingEvent2055InConfig()
        {
            bool exist = false;

            foreach (Owner owner in _config.Owners)
            {
                // A return configuration is added only when the owner has none for the 2055 kind
                // and has a DirectoryConfig.
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == (int) WorkFlowKind.LoteEvento2055NovosTomadores) && owner.ReturnConfiguration.DirectoryConfig != null)
                {
                    // For example, a SearchNamePattern of "*.xml" gives 1 and so the xpath-based
                    // save pattern; "*.txt" gives 0 and the valuetxt pattern.
                    int xml = (owner.ReturnConfiguration.DirectoryConfig.SearchNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                        {
                            WorkFlowKind = (int) WorkFlowKind.LoteEvento2055NovosTomadores,
                            SaveNamePattern = xml == 1 ? "{xpath|/Reinf/retornoLoteEventos/retornoEventos/evento/@id|}_2055.xml" : "{valuetxt|;§2000§1|}_2055.txt"
                        });

                    // Set whenever a configuration was added, so that the file is saved once after
                    // all owners are processed.
                    exist = true;
                }

                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == (int) WorkFlowKind.LoteEvento2055NovosTomadores) && owner.SendConfiguration.DirectoryConfig != null)
                {
                    // An owner whose pattern contains "xml" gets a search pattern of "*_2055.xml";
                    // any other owner gets "*_2055.txt".
                    int xml = (owner.SendConfiguration.DirectoryConfig.SearchNamePattern.Contains("xml")) ? 1 : 0;

                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                        {
                            WorkFlowKind = (int) WorkFlowKind.LoteEvento2055NovosTomadores,
                            SearchNamePattern = "*_2055" + ((xml == 0) ? ".txt" : ".xml")
                        });

                    exist = true;
                }
            }

            if (exist)
            {
                SaveConfigXml();
            }
        }

        private static void UpdateLayoutVersion()
        {
            try
            {
                if (!_config.Version.Contains("2.1.5"))
                {
                    // The backup is taken before any change and replaces any earlier Config.bkp.
                    CreateBackupConfig();

                    _config.Version = "2.1.5.00";

                    foreach (Owner o in _config.Owners)
                    {
                        // The matching template owner supplies XSD values and workflows for this
                        // owner.
                        Owner template = GetTemplateOwner(GetTemplateTypeOnOwner(o));

                        foreach (ConfigParameter configParameter in o.ConfigParameters)
                        {
                            // Only parameters the owner already has are overwritten. If the
                            // template lacks the name, Find returns null, reading Value throws and
                            // the catch below handles it.
                            if (configParameter.Name.Equals("XSD_LOTE"))
                                configParameter.Value = template.ConfigParameters.Find(c => c.Name.Equals("XSD_LOTE")).Value;

                            //Alterações para namespace no XSD_LOTE
                            if (configParameter.Name.Equals("XSD_LOTE_NAMESPACE"))
                                configParameter.Value = template.ConfigParameters.Find(c => c.Name.Equals("XSD_LOTE_NAMESPACE")).Value;
                        }

                        //Alteracoes para signEvent
                        if (!o.ConfigParameters.Any(c => c.Name.Equals("SIGNUSINGNEWMETHOD")))
                            o.ConfigParameters.Add(new ConfigParameter()
                            {
                                Name = "SIGNUSINGNEWMETHOD",
                                friendlyName = "SIGNUSINGNEWMETHOD",
                                Editable = false,
                                Value = "false"
                            });

                        //Alteraçoes no layout do Txt e Xml de workflows!
                        o.WorkFlows = template.WorkFlows;
                    }

                    // Saved only after every owner has been processed without error.
                    SaveConfigXml();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Erro ao atualizar versão do reinf para 2.1.5.00 {0}", e.Message);
                // Discards the partial in-memory changes by reloading the file from disk; the
                // backup may already have been written.
                _config = XmlHelper.XmlDeserialize<MicroFlowConfig>(File.ReadAllText(_configPath));
            }
        }

        private static void SaveConfigXml()
        {
            try
            {
                string strConfig = XmlHelper.XmlSerialize(_config, false, false);
                File.WriteAllText(_configPath, strConfig);
            }
            catch (Exception e)
            {
                // A failed save is only logged, and the exit code is not changed.
                Console.WriteLine("Erro ao atualizar versão do reinf para 2.1.5.00 {0}", e.Message);
            }
        }

        /// <summary>
        /// Método responsável por criar Backup da configuração!
        /// </summary>
        private static void CreateBackupConfig()
        {
            var backupPath = Path.Combine(_path, "Config.bkp");
            string strConfig = XmlHelper.XmlSerialize(_config, false, false);
            File.WriteAllText(backupPath, strConfig);
        }

        private static Utils.TemplateEnum GetTemplateTypeOnOwner(Owner owner)
        {
            Utils.TemplateEnum result;

            Utils.DatabaseType provider = GetProvider(owner.Id);
            // Only the first workflow decides the format; an owner with no workflows makes this
            // indexing throw.
            bool txt = owner.WorkFlows[0].ComponentsFileName.Contains("PadraoTXT");

            if (txt)
            {
                result = (provider == Utils.DatabaseType.SqlServer) ? Utils.TemplateEnum.SQLServer_TXT : Utils.TemplateEnum.Oracle_TXT;
            }
            else
            {
                result = (provider == Utils.DatabaseType.SqlServer) ? Utils.TemplateEnum.SQLServer_XML : Utils.TemplateEnum.Oracle_XML;
            }

            return result;
        }

        private static Utils.DatabaseType GetProvider(int ownerId)
        {
            // Finds the owner by Id in the loaded config; First throws if no owner matches, and
            // with duplicate Ids the first one wins. Oracle is returned when the parameter index
            // is 0 or greater.
            return (_config.Owners.Where(o => o.Id == ownerId).First().ConfigParameters.FindIndex(c => c.Name == OracleParamName) >= 0) ? Utils.DatabaseType.Oracle : Utils.DatabaseType.SqlServer;
        }

        public static Owner GetTemplateOwner(Utils.TemplateEnum template)
        {
            // Each case takes the first template owner with the fixed Id for that combination;
            // First throws if the template has no such owner.
            switch (template)
            {
                case Utils.TemplateEnum.SQLServer_TXT:
                    return (from o in _configTemplate.Owners where o.Id == OwnerTXT_SQLServer select o).First().Clone(false);
                case Utils.TemplateEnum.SQLServer_XML:
                    return (from o in _configTemplate.Owners where o.Id == OwnerXML_SQLServer select o).First().Clone(false);
                case Utils.TemplateEnum.Oracle_TXT:
                    return (from o in _configTemplate.Owners where o.Id == OwnerTXT_Oracle select o).First().Clone(false);
                case Utils.TemplateEnum.Oracle_XML:
                    return (from o in _configTemplate.Owners where o.Id == OwnerXML_Oracle select o).First().Clone(false);
                default:
                    // Unreachable for the four values GetTemplateTypeOnOwner returns.
                    return null;
            }
        }
    }

    /// <summary>
    /// Enums that GetProvider and GetTemplateTypeOnOwner use to pick a template owner.
    /// </summary>
    public static class Utils
    {
        public enum DatabaseType
        {
            [Description("SQL Server")]
            SqlServer = 0,
            [Description("Oracle")]
            Oracle
        }

        public enum FormatType
        {
            [Description("TXT")]
            Txt = 0,
            [Description("XML")]
            Xml
        }

        /// <summary>
        /// Each value names one database and format pair, matched to a fixed template owner Id in
        /// GetTemplateOwner.
        /// </summary>
        public enum TemplateEnum
        {
            SQLServer_TXT,
            SQLServer_XML,
            Oracle_TXT,
            Oracle_XML
        }
    }

}
