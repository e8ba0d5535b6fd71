/*
 * Upgrades a configuration file in place in a folder given on the command line. It loads the
 * current config and a template config from that folder, then applies a fixed series of edits to
 * the owners in the shared static _config. Main calls the steps in a set order, and each step
 * changes _config and then saves it through SaveConfigXml, so the file on disk is rewritten many
 * times in one run. The first step writes a backup and stamps the version; the next ones add or
 * rewrite per-event file-name patterns and connection parameters; the last copies per-event
 * workflows from the matching template owner and re-sorts them.
 */
using torrelio.MicroFlow.Model.Agent;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UpdateConfigVersion2200
{
    public class Program
    {
        /// <summary>
        /// The configuration being upgraded. Every step reads and changes this one instance, and
        /// SaveConfigXml serializes all of it, so each save also writes any change a step made
        /// before it.
        /// </summary>
        private static MicroFlowConfig _config;
        /// <summary>
        /// Parsed template configuration. Only GetOwnerTemplate reads it, to pick the owner whose
        /// workflows are copied into _config; nothing here changes it or writes it back.
        /// </summary>
        private static MicroFlowConfig _configTemplate;
        /// <summary>
        /// Target of every SaveConfigXml call, so the upgraded config overwrites the same file it
        /// was read from.
        /// </summary>
        private static string _configPath;
        /// <summary>
        /// Read in Main without an existence check, unlike _configPath.
        /// </summary>
        private static string _configTemplatePath;
        /// <summary>
        /// Folder taken from the first argument. Both config paths are built under it, and
        /// CreateBackupConfig writes its backup here too.
        /// </summary>
        private static string _path;

        /// <summary>
        /// WorkFlowKind codes, compared against both MicroFlowConfiguration entries and owner
        /// workflows. The codes do not follow the event number in each name: 2055 is 14 and 1050 is
        /// 15. Because the final sort in AddWorFlowsEventsAssincronoInConfig orders by these codes,
        /// the 2055 workflow lands after 9000 (code 13) and before 1050.
        /// </summary>
        protected const int WorkFlowKindEv1000 = 1;
        protected const int WorkFlowKindEv1070 = 2;
        protected const int WorkFlowKindEv2010 = 3;
        protected const int WorkFlowKindEv2020 = 4;
        protected const int WorkFlowKindEv2030 = 5;
        protected const int WorkFlowKindEv2040 = 6;
        protected const int WorkFlowKindEv2050 = 7;
        protected const int WorkFlowKindEv2060 = 8;
        protected const int WorkFlowKindEv2098 = 10;
        protected const int WorkFlowKindEv2099 = 11;
        protected const int WorkFlowKindEv3010 = 12;
        protected const int WorkFlowKindEv9000 = 13;
        protected const int WorkFlowKindEv2055 = 14;
        protected const int WorkFlowKindEv1050 = 15;
        protected const int WorkFlowKindEv4010 = 16;
        protected const int WorkFlowKindEv4020 = 17;
        protected const int WorkFlowKindEv4040 = 18;
        protected const int WorkFlowKindEv4080 = 19;
        protected const int WorkFlowKindEv4099 = 20;

        /// <summary>
        /// Expects the config folder as the first argument. A missing argument throws here and ends
        /// in the catch below, which reports it with a failure exit code.
        /// </summary>
        private static void Main(string[] args)
        {
            try
            {
                _path = args[0];
                // Both file names are fixed, so only the folder can vary between runs.
                _configPath = System.IO.Path.Combine(_path, "MicroFlowConfig.xml");
                _configTemplatePath = System.IO.Path.Combine(_path, "MicroFlowConfigTemplate.xml");
                Console.WriteLine("Path: {0}", _path);
                // Only the main config's existence is checked. When it is absent, nothing is read
                // or written and the process ends with the default exit code of 0.
                if (System.IO.File.Exists(_configPath))
                {
                    string configString = System.IO.File.ReadAllText(_configPath);
                    _config = XmlHelper.XmlDeserialize<MicroFlowConfig>(configString);
                    // A missing template throws here, before the backup or any change, so Main's
                    // catch reports it with exit code 1 and the config on disk stays as it was.
                    string configTemplateString = System.IO.File.ReadAllText(_configTemplatePath);
                    _configTemplate = XmlHelper.XmlDeserialize<MicroFlowConfig>(configTemplateString);
                    // Runs first so the backup is taken from the config as loaded, before any
                    // later step changes it.
                    UpdateLayoutVersion();
                    // From here on, each step saves right after its own changes. If one throws,
                    // the steps before it are already on disk, and the catch below skips the rest.
                    VerifyExistingEvent1050InConfig();
                    VerifyExistingEvent4010InConfig();
                    VerifyExistingEvent4020InConfig();
                    VerifyExistingEvent4040InConfig();
                    VerifyExistingEvent4080InConfig();
                    VerifyExistingEvent4099InConfig();
                    VerifyExistingEvent9000InConfig();
                    VerifyExistingEvent1000InConfig();
                    VerifyExistingEvent1070InConfig();
                    VerifyExistingEvent2010InConfig();
                    VerifyExistingEvent2020InConfig();
                    VerifyExistingEvent2030InConfig();
                    VerifyExistingEvent2040InConfig();
                    VerifyExistingEvent2050InConfig();
                    VerifyExistingEvent2060InConfig();
                    VerifyExistingEvent2098InConfig();
                    VerifyExistingEvent2099InConfig();
                    VerifyExistingEvent3010InConfig();
                    VerifyExistingEvent2055InConfig();
                    // The reception-address step runs before the query-address step. On a first
                    // run, URL_API_REINF is therefore appended ahead of URL_API_REINF_CONSULTA, so
                    // the substring search in the earlier step finds it first on later runs.
                    VerifyExistingUrlsApiAssincronaInConfig();
                    VerifyExistingUrlsApiConsultaAssincronaInConfig();
                    // The plain return-protocol step runs before the async one, so the async
                    // parameter is rebuilt after the plain step's substring search may have
                    // matched it.
                    VerifyExistingReinfWsProtocolReturnInConfig();
                    VerifyExistingReinfWsProtocolReturnAsyncInConfig();
                    VerifyExistingMapXMLLoteAssincronoInConfig();
                    // Runs last and replaces whole workflows per event kind from the template.
                    AddWorFlowsEventsAssincronoInConfig();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is printed, with no stack trace. Setting the exit
                // code lets a calling installer or script see that the upgrade did not finish.
                Console.Error.WriteLine("Error: {0}", ex.Message);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// The backup is written before the version changes. If the backup throws, this catch skips
        /// the version change and its save, but Main still runs the remaining steps, and those save
        /// the file with the old version string.
        /// </summary>
        private static void UpdateLayoutVersion()
        {
            try
            {
                CreateBackupConfig();
                // SaveConfigXml runs right after, so the new version reaches disk even if a later
                // step throws.
                _config.Version = "2.2.0.08";
                SaveConfigXml();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao atualizar versão do reinf para 2.2.0.08 {0}", ex.Message);
            }
        }

        #region [ Verificação / Atualização do Config.xml para usar processo de consulta assíncrona ]
        /// <summary>
        /// Makes sure each owner has a return entry and a send entry for kind 1050. On the return
        /// side, a missing entry is added and an existing one has its SaveNamePattern rewritten. On
        /// the send side, a missing entry is added and an existing one is left alone. The 4010,
        /// 4020, 4040, 4080, 4099 and 9000 methods below repeat these steps; only the kind code and
        /// the event suffix in the patterns change.
        /// </summary>
        private static void VerifyExistingEvent1050InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                // Any is checked first because the two branches do different work: add for a
                // missing kind, rewrite for a present one.
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv1050))
                {
                    // The new entry's file type comes from the owner's other return entries. Any
                    // SaveNamePattern containing lowercase "xml" selects the XML pattern; an empty
                    // list gives TXT. For example, "a_1000.xml" plus "b.txt" gives 1, so the
                    // "_1050.xml" pattern is used. Contains is case-sensitive, so "XML" alone
                    // counts as TXT. A null SaveNamePattern makes Contains throw, which ends the
                    // run in Main's catch.
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv1050,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_1050.xml" : "{valuetxt|;§1300§6|}_1050.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    // Find returns only the first entry for the kind. Any further entries with the
                    // same kind keep their old pattern.
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv1050);
                    if (microFlowConfigurationResult != null)
                    { 
                        // The entry keeps its own file type: its current pattern is checked for
                        // "xml" and replaced by the new pattern of the same type.
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_1050.xml" : "{valuetxt|;§1300§6|}_1050.txt";
                        // Set whenever an entry exists, even when the new pattern equals the old
                        // one, so this method saves on every run where the kind is present.
                        isUpdateConfig = true;
                    }                  
                }

                // Send entries are only added, never rewritten, so an existing SearchNamePattern
                // stays as it was configured.
                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv1050))
                {
                    // Here the file type comes from the owner's send entries, on their
                    // SearchNamePattern. With only "*_1000.txt" present, fileTypeIsXml is 0 and
                    // the new pattern is "*_1050.txt". The return side and the send side are
                    // judged separately, so they can end up with different file types for the same
                    // owner.
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv1050,
                        SearchNamePattern = $"*_1050{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            // One save covers every owner the loop changed. If no owner changed, the file is not
            // rewritten by this step.
            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 4010, with the "_4010" suffix in
        /// both the save and search patterns.
        /// </summary>
        private static void VerifyExistingEvent4010InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4010))
                {
                    // For an owner whose return list already holds any "xml" pattern, the new
                    // entry gets the XPath-based pattern ending in "_4010.xml"; otherwise it gets
                    // the text-field pattern ending in "_4010.txt".
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4010,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4010.xml" : "{valuetxt|;§1300§6|}_4010.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv4010);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4010.xml" : "{valuetxt|;§1300§6|}_4010.txt";
                        isUpdateConfig = true;
                    }                  
                }

                // An owner that already has a 4010 send entry keeps it unchanged, even if its
                // extension differs from the return side.
                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4010))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4010,
                        SearchNamePattern = $"*_4010{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 4020.
        /// </summary>
        private static void VerifyExistingEvent4020InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                // Each owner is judged on its own lists, so owners in one config can end up with
                // different file types for this kind.
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4020))
                {
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4020,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4020.xml" : "{valuetxt|;§1300§6|}_4020.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv4020);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4020.xml" : "{valuetxt|;§1300§6|}_4020.txt";
                        isUpdateConfig = true;
                    }                  
                }

                // The send-side type is taken from this owner's send entries, not from the return
                // entry added above.
                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4020))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4020,
                        SearchNamePattern = $"*_4020{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 4040.
        /// </summary>
        private static void VerifyExistingEvent4040InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4040))
                {
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4040,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4040.xml" : "{valuetxt|;§1300§6|}_4040.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    // Existing entries are rewritten on each run, so a hand-edited 4040 return
                    // pattern is replaced by the fixed one of the same file type.
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv4040);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4040.xml" : "{valuetxt|;§1300§6|}_4040.txt";
                        isUpdateConfig = true;
                    }                  
                }

                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4040))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4040,
                        SearchNamePattern = $"*_4040{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 4080.
        /// </summary>
        private static void VerifyExistingEvent4080InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                // An owner with no return entries at all gets the TXT pattern, because Any over an
                // empty list is false.
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4080))
                {
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4080,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4080.xml" : "{valuetxt|;§1300§6|}_4080.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv4080);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4080.xml" : "{valuetxt|;§1300§6|}_4080.txt";
                        isUpdateConfig = true;
                    }                  
                }

                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4080))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4080,
                        SearchNamePattern = $"*_4080{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 4099.
        /// </summary>
        private static void VerifyExistingEvent4099InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4099))
                {
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4099,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4099.xml" : "{valuetxt|;§1300§6|}_4099.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv4099);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_4099.xml" : "{valuetxt|;§1300§6|}_4099.txt";
                        isUpdateConfig = true;
                    }                  
                }

                // The search pattern is built by interpolation, so it is "*_4099.xml" or
                // "*_4099.txt" depending on the send-side file type.
                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv4099))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv4099,
                        SearchNamePattern = $"*_4099{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1050InConfig for kind 9000, which is the last of the
        /// async group run by Main.
        /// </summary>
        private static void VerifyExistingEvent9000InConfig()
        {
            var isUpdateConfig = false;

            foreach (var owner in _config.Owners)
            {
                if (!owner.ReturnConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv9000))
                {
                    int fileTypeIsXml = owner.ReturnConfiguration.MicroFlowConfigurations.Any(x => x.SaveNamePattern.Contains("xml")) ? 1 : 0;

                    owner.ReturnConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv9000,
                        SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_9000.xml" : "{valuetxt|;§1300§6|}_9000.txt"
                    });

                    isUpdateConfig = true;
                }
                else
                {
                    var microFlowConfigurationResult = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == Program.WorkFlowKindEv9000);
                    if (microFlowConfigurationResult != null)
                    { 
                        int fileTypeIsXml = microFlowConfigurationResult.SaveNamePattern.Contains("xml") ? 1 : 0;
                        microFlowConfigurationResult.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@Id|}_9000.xml" : "{valuetxt|;§1300§6|}_9000.txt";
                        isUpdateConfig = true;
                    }                  
                }

                // As in the other async methods, a new send entry only gets WorkFlowKind and
                // SearchNamePattern; every other field keeps the default set by
                // MicroFlowConfiguration.
                if (!owner.SendConfiguration.MicroFlowConfigurations.Any(m => m.WorkFlowKind == Program.WorkFlowKindEv9000))
                {
                    int fileTypeIsXml = owner.SendConfiguration.MicroFlowConfigurations.Any(x => x.SearchNamePattern.Contains("xml")) ? 1 : 0;
                    owner.SendConfiguration.MicroFlowConfigurations.Add(new MicroFlowConfiguration
                    {
                        WorkFlowKind = Program.WorkFlowKindEv9000,
                        SearchNamePattern = $"*_9000{(fileTypeIsXml == 0 ? ".txt" : ".xml")}"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        #endregion

        #region [ Verificação / Atualização do Config.xml para usar processo de consulta nos serviços síncronos ]
        private static void VerifyExistingEvent1000InConfig()
        {
            var isUpdateConfig = false;

            foreach (Owner owner in _config.Owners)
            {
                // Only the first matching entry per owner is rewritten.
                var workFlow = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv1000);

                if (workFlow != null)
                {
                    // A pattern containing lowercase "xml" gets the XPath form, and any other
                    // pattern gets the text-field form. For example, "{x}_1000.txt" becomes the
                    // "_1000.txt" pattern shown.
                    int fileTypeIsXml = workFlow.SaveNamePattern.Contains("xml") ? 1 : 0;
                    workFlow.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_1000.xml" : "{valuetxt|;§1000§1|}_1000.txt";
                    // Set whenever a match is found, so the file is saved on each run where any
                    // owner has this kind.
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 1070. owner is only a loop alias
        /// for ownerAux, and enableOwner holds the matched configuration entry.
        /// </summary>
        private static void VerifyExistingEvent1070InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                // Looked up in the return configurations only, since the sync group never adds or
                // edits send entries.
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv1070);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_1070.xml" : "{valuetxt|;§1000§1|}_1070.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2010.
        /// </summary>
        private static void VerifyExistingEvent2010InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                // If no owner has a 2010 entry, isUpdateConfig stays false and this step writes
                // nothing.
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2010);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2010.xml" : "{valuetxt|;§1000§1|}_2010.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2020.
        /// </summary>
        private static void VerifyExistingEvent2020InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2020);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2020.xml" : "{valuetxt|;§1000§1|}_2020.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2030.
        /// </summary>
        private static void VerifyExistingEvent2030InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;

            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2030);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2030.xml" : "{valuetxt|;§1000§1|}_2030.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2040.
        /// </summary>
        private static void VerifyExistingEvent2040InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2040);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2040.xml" : "{valuetxt|;§1000§1|}_2040.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2050.
        /// </summary>
        private static void VerifyExistingEvent2050InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2050);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2050.xml" : "{valuetxt|;§1000§1|}_2050.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2060.
        /// </summary>
        private static void VerifyExistingEvent2060InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2060);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2060.xml" : "{valuetxt|;§1000§1|}_2060.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2098.
        /// </summary>
        private static void VerifyExistingEvent2098InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2098);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2098.xml" : "{valuetxt|;§1000§1|}_2098.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2099.
        /// </summary>
        private static void VerifyExistingEvent2099InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2099);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2099.xml" : "{valuetxt|;§1000§1|}_2099.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }
        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 3010.
        /// </summary>
        private static void VerifyExistingEvent3010InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv3010);
                if (enableOwner != null)
                {
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_3010.xml" : "{valuetxt|;§1000§1|}_3010.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Same steps as VerifyExistingEvent1000InConfig for kind 2055. It sits in the sync group
        /// even though Main calls it after 3010.
        /// </summary>
        private static void VerifyExistingEvent2055InConfig()
        {
            bool isUpdateConfig = false;

            Owner owner;
            MicroFlowConfiguration enableOwner;
            foreach (Owner ownerAux in _config.Owners)
            {
                owner = ownerAux;
                enableOwner = owner.ReturnConfiguration.MicroFlowConfigurations.Find(x => x.WorkFlowKind == WorkFlowKindEv2055);
                if (enableOwner != null)
                {
                    // A null SaveNamePattern throws here, as in the other pattern methods, which
                    // ends the run in Main's catch.
                    int fileTypeIsXml = enableOwner.SaveNamePattern.Contains("xml") ? 1 : 0;
                    enableOwner.SaveNamePattern = fileTypeIsXml == 1 ? "{xpath|/Reinf/retornoLoteEventosAssincrono/retornoEventos/evento/@id|}_2055.xml" : "{valuetxt|;§1000§1|}_2055.txt";
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Adds or refreshes the asynchronous submission address for each owner that has a
        /// reception parameter, one whose name contains "URL_REINF" but not "URL_REINF_RETORNO".
        /// Owners without one are left unchanged.
        /// </summary>
        private static void VerifyExistingUrlsApiAssincronaInConfig()
        {
            // Turns true for every owner that has a reception parameter, even when the values
            // already match, so the file is saved on each run where one exists.
            var isUpdateConfig = false;
            // Reassigned for each owner, so one owner's result never carries over to the next.
            var isProducao = false;
            var urlProducao = "https://reinf.receita.economia.gov.br/recepcao/lotes";
            var urlHomologacao = "https://pre-reinf.receita.economia.gov.br/recepcao/lotes";
            foreach (Owner owner in _config.Owners)
            {
                // Matching is by substring; the return-service parameter also holds this text, so
                // it is skipped and the reception parameter is taken wherever it is listed.
                var configParameter = owner.ConfigParameters.FirstOrDefault(m => m.Name.Contains("URL_REINF") && !m.Name.Contains("URL_REINF_RETORNO"));
                if (configParameter != null)
                {
                    // True when the reception value contains the fixed service address in this
                    // check. In that case the homologation address and the "HML" suffix are
                    // chosen; otherwise the production address and "PRD" are used.
                    isProducao = configParameter.Value.Contains("https://preprodefdreinf.receita.fazenda.gov.br/WsREINF/RecepcaoLoteReinf.svc?singlewsdl");
                    // Matching is by substring, so a parameter named URL_API_REINF_CONSULTA also
                    // passes this test and can be the one Find returns below.
                    if (!owner.ConfigParameters.Any(m => m.Name.Contains("URL_API_REINF")))
                    {
                        // A new parameter is created with Editable false, so it holds a fixed
                        // value.
                        owner.ConfigParameters.Add(new ConfigParameter
                        {
                            Name = "URL_API_REINF",
                            friendlyName = $"URL_API_REINF_{(isProducao ? "HML" : "PRD")}",
                            Editable = false,
                            Value = isProducao ? urlHomologacao : urlProducao
                        });
                    }
                    else
                    {
                        // Find returns the first name containing the text. That parameter's name
                        // is normalized and its friendlyName and Value are overwritten; its
                        // Editable flag is left as it was.
                        var configParameterResult = owner.ConfigParameters.Find(x => x.Name.Contains("URL_API_REINF"));
                        if (configParameterResult != null)
                        {
                            configParameterResult.Name = "URL_API_REINF";
                            configParameterResult.friendlyName = $"URL_API_REINF_{(isProducao ? "HML" : "PRD")}";
                            configParameterResult.Value = isProducao ? urlHomologacao : urlProducao;
                        }
                    }
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Works like VerifyExistingUrlsApiAssincronaInConfig for the query service. The source
        /// parameter is the one whose name contains URL_REINF_RETORNO, and the target is
        /// URL_API_REINF_CONSULTA.
        /// </summary>
        private static void VerifyExistingUrlsApiConsultaAssincronaInConfig()
        {
            var isUpdateConfig = false;
            var isProducao = false;
            foreach (Owner owner in _config.Owners)
            {
                // Owners with no return-service parameter are skipped and get no query address.
                var configParameter = owner.ConfigParameters.FirstOrDefault(m => m.Name.Contains("URL_REINF_RETORNO"));
                if (configParameter != null)
                {
                    // Compared against the fixed query-service address in this check. A match
                    // selects the homologation query address and the "HML" suffix.
                    isProducao = configParameter.Value.Contains("https://preprodefdreinf.receita.fazenda.gov.br/WsReinfConsultas/ConsultasReinf.svc?singlewsdl");
                    if (!owner.ConfigParameters.Any(m => m.Name.Contains("URL_API_REINF_CONSULTA")))
                    {
                        owner.ConfigParameters.Add(new ConfigParameter
                        {
                            Name = "URL_API_REINF_CONSULTA",
                            friendlyName = $"URL_API_REINF_CONSULTA_{(isProducao ? "HML" : "PRD")}",
                            Editable = false,
                            Value = isProducao ? "https://pre-reinf.receita.economia.gov.br/consulta/lotes" : "https://reinf.receita.economia.gov.br/consulta/lotes"
                        });
                    }
                    else
                    {
                        // Only the first parameter whose name contains the text is overwritten.
                        var configParameterResult = owner.ConfigParameters.Find(x => x.Name.Contains("URL_API_REINF_CONSULTA"));
                        if (configParameterResult != null)
                        {
                            configParameterResult.Name = "URL_API_REINF_CONSULTA";
                            configParameterResult.friendlyName = $"URL_API_REINF_CONSULTA_{(isProducao ? "HML" : "PRD")}";
                            configParameterResult.Value = isProducao ? "https://pre-reinf.receita.economia.gov.br/consulta/lotes" : "https://reinf.receita.economia.gov.br/consulta/lotes";
                        }
                    }
                    // Set for each owner with a return parameter, whether or not the values
                    // changed.
                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Adds the fixed map identifier parameter to each owner that lacks one. An owner that
        /// already has it keeps its own value, so the step saves only when it added something.
        /// </summary>
        private static void VerifyExistingMapXMLLoteAssincronoInConfig()
        {
            bool isUpdateConfig = false;

            foreach (Owner owner in _config.Owners)
            {
                // Substring test: any name containing this text counts as present.
                if (!owner.ConfigParameters.Any(m => m.Name.Contains("MAP_XML_LOTE_ASYNC")))
                {
                    owner.ConfigParameters.Add(new ConfigParameter()
                    {
                        Name = "MAP_XML_LOTE_ASYNC",
                        friendlyName = "MAP_XML_LOTE_ASYNC",
                        Editable = false,
                        Value = "MAP_2bfdfc35-9b21-462d-aebe-71a70fb82009"
                    });

                    isUpdateConfig = true;
                }
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Replaces the return-protocol parameter on every owner with a fixed value, whatever was
        /// there before, and always saves, even when there are no owners.
        /// </summary>
        private static void VerifyExistingReinfWsProtocolReturnInConfig()
        {
            foreach (Owner owner in _config.Owners)
            {
                // Matching is by substring, so REINF_WSPROTOCOL_RETURN_ASYNC also matches here.
                // Only the first match is removed, and the next step in Main rebuilds the async
                // parameter.
                var configParameter = owner.ConfigParameters.Find(m => m.Name.Contains("REINF_WSPROTOCOL_RETURN"));
                if (configParameter != null)
                {
                    owner.ConfigParameters.Remove(configParameter);
                }

                // The new parameter is appended at the end, so the parameter order in the saved
                // file changes on each run.
                owner.ConfigParameters.Add(new ConfigParameter()
                {
                    Name = "REINF_WSPROTOCOL_RETURN",
                    friendlyName = "REINF_WSPROTOCOL_RETURN",
                    Editable = false,
                    Value = "/Reinf/retornoLoteEventos/retornoEventos/evento/Reinf/evtTotal/infoRecEv/nrRecArqBase"
                });
            }

            SaveConfigXml();
        }

        /// <summary>
        /// Replaces the async return-protocol parameter on every owner with a fixed value, and
        /// always saves.
        /// </summary>
        private static void VerifyExistingReinfWsProtocolReturnAsyncInConfig()
        {
            foreach (Owner owner in _config.Owners)
            {
                // Only the first match is removed. Any further parameters with a matching name
                // stay next to the new one.
                var configParameter = owner.ConfigParameters.Find(m => m.Name.Contains("REINF_WSPROTOCOL_RETURN_ASYNC"));
                if (configParameter != null)
                {
                    owner.ConfigParameters.Remove(configParameter);
                }

                // Appended after the plain parameter added in the previous step. This keeps the
                // two in the same relative order from run to run.
                owner.ConfigParameters.Add(new ConfigParameter()
                {
                    Name = "REINF_WSPROTOCOL_RETURN_ASYNC",
                    friendlyName = "REINF_WSPROTOCOL_RETURN_ASYNC",
                    Editable = false,
                    Value = "//nrRecArqBase"
                });
            }

            SaveConfigXml();
        }

        /// <summary>
        /// For each owner that has a matching template owner, replaces the workflows for the listed
        /// kinds with the template's and re-sorts them. Owners without a matching template keep
        /// their workflows unchanged.
        /// </summary>
        private static void AddWorFlowsEventsAssincronoInConfig()
        {
            var isUpdateConfig = false;

            foreach (Owner owner in _config.Owners)
            {
                // The template is chosen from the layout type and database type found in the
                // owner's first workflow.
                var ownerTemplate = GetOwnerTemplate(owner);

                // Skipped owners neither change nor cause a save by themselves.
                if(ownerTemplate is null)
                    continue;

                // Each call replaces one kind at most. A kind that the template lacks leaves the
                // owner's workflow for that kind in place.
                AddWorFlowEvento1000InConfig(owner, ownerTemplate);
                AddWorFlowEvento1070InConfig(owner, ownerTemplate);
                AddWorFlowEvento2010InConfig(owner, ownerTemplate);
                AddWorFlowEvento2020InConfig(owner, ownerTemplate);
                AddWorFlowEvento2030InConfig(owner, ownerTemplate);
                AddWorFlowEvento2040InConfig(owner, ownerTemplate);
                AddWorFlowEvento2050InConfig(owner, ownerTemplate);
                AddWorFlowEvento2060InConfig(owner, ownerTemplate);
                AddWorFlowEvento2098InConfig(owner, ownerTemplate);
                AddWorFlowEvento2099InConfig(owner, ownerTemplate);
                AddWorFlowEvento3010InConfig(owner, ownerTemplate);
                AddWorFlowEvento9000InConfig(owner, ownerTemplate);
                AddWorFlowEvento2055InConfig(owner, ownerTemplate);
                AddWorFlowEvento1050InConfig(owner, ownerTemplate);
                AddWorFlowEvento4010InConfig(owner, ownerTemplate);
                AddWorFlowEvento4020InConfig(owner, ownerTemplate);
                AddWorFlowEvento4020InConfig(owner, ownerTemplate);
                AddWorFlowEvento4040InConfig(owner, ownerTemplate);
                AddWorFlowEvento4080InConfig(owner, ownerTemplate);
                AddWorFlowEvento4099InConfig(owner, ownerTemplate);

                // Replacements are appended at the end, so the list is sorted again by kind code.
                // OrderBy is stable, so workflows sharing a kind keep their order. The sorted copy
                // is assigned back to the owner.
                owner.WorkFlows = owner.WorkFlows.OrderBy(x => x.WorkFlowKind).ToList();

                // Set for every owner that has a template, even if no workflow changed, so this
                // step saves whenever any owner matched.
                isUpdateConfig = true;
            }

            if (isUpdateConfig)
            {
                SaveConfigXml();
            }
        }

        /// <summary>
        /// Builds a key such as "TXT_SQLServer" from the owner's first workflow and returns the
        /// first template owner whose first workflow's ComponentsFileName contains that key, or
        /// null if none does. An owner with an empty WorkFlows list makes the index throw
        /// ArgumentOutOfRangeException, and so does any template owner with no workflows during the
        /// search. Either case ends the run in Main's catch.
        /// </summary>
        private static Owner GetOwnerTemplate(Owner owner)
        {
            // Case-sensitive substring test: any file name without "TXT" is treated as XML.
            var layoutType = owner.WorkFlows[0].ComponentsFileName.Contains("TXT") ? "TXT" : "XML";
            // Any file name without "SQLServer" gets the other database label, so for example
            // "TXT" without "SQLServer" gives a key of "TXT_" followed by that label.
            var databaseType = owner.WorkFlows[0].ComponentsFileName.Contains("SQLServer") ? "SQLServer" : "Oracle";

            // If several template owners match, the first in the template's order wins.
            return _configTemplate.Owners.Find(x => x.WorkFlows[0].ComponentsFileName.Contains($"{layoutType}_{databaseType}"));
        }

        /// <summary>
        /// Puts the template's workflow for the given kind into the owner. If the template has
        /// none, the owner stays unchanged, even when it has none either; otherwise an owner
        /// without that kind gains it, and an owner with it has it replaced.
        /// </summary>
        private static void AddWorFlowEvento(Owner owner, Owner ownerTemplate, int codigoEvento)
        {
            // If the template lists the kind more than once, the first entry is used.
            var workFlowEvento = ownerTemplate.WorkFlows.FirstOrDefault(x => x.WorkFlowKind == codigoEvento);
            // Looked up before the template check. Only the first owner workflow of this kind is
            // removed, and any later ones stay beside the replacement.
            var workFlow = owner.WorkFlows.Find(x => x.WorkFlowKind == codigoEvento);

            if (workFlowEvento is null)
                return;

            if (workFlow != null)
            {
                owner.WorkFlows.Remove(workFlow);
            }

            // Appended at the end; the caller sorts the list afterwards.
            owner.WorkFlows.Add(workFlowEvento);
        }

        /// <summary>
        /// Binds the 1000 kind code to AddWorFlowEvento. The wrappers below do the same for their
        /// own code, so adding a kind takes a constant, a wrapper and a call in
        /// AddWorFlowsEventsAssincronoInConfig.
        /// </summary>
        private static void AddWorFlowEvento1000InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv1000);
        }

        private static void AddWorFlowEvento1070InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv1070);
        }

        private static void AddWorFlowEvento2010InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2010);
        }

        private static void AddWorFlowEvento2020InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2020);
        }

        private static void AddWorFlowEvento2030InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2030);
        }

        private static void AddWorFlowEvento2040InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2040);
        }

        private static void AddWorFlowEvento2050InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2050);
        }

        private static void AddWorFlowEvento2060InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2060);
        }

        private static void AddWorFlowEvento2098InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2098);
        }

        private static void AddWorFlowEvento2099InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2099);
        }

        private static void AddWorFlowEvento3010InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv3010);
        }

        private static void AddWorFlowEvento9000InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv9000);
        }

        private static void AddWorFlowEvento2055InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv2055);
        } 
        /// <summary>
        /// Binds the 1050 code (15) to AddWorFlowEvento.
        /// </summary>
        private static void AddWorFlowEvento1050InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv1050);
        }

        private static void AddWorFlowEvento4010InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv4010);
        }

        private static void AddWorFlowEvento4020InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv4020);
        }

        private static void AddWorFlowEvento4040InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv4040);
        }

        private static void AddWorFlowEvento4080InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv4080);
        }

        /// <summary>
        /// Binds the 4099 code (20), the highest constant, so after the sort this workflow comes
        /// last among the listed kinds.
        /// </summary>
        private static void AddWorFlowEvento4099InConfig(Owner owner, Owner ownerTemplate)
        {
            AddWorFlowEvento(owner, ownerTemplate, WorkFlowKindEv4099);
        }
        #endregion

        /// <summary>
        /// Serializes all of _config and overwrites _configPath. Errors are printed to standard
        /// output and swallowed, so the calling step and Main go on, and a failed save leaves the
        /// exit code unchanged.
        /// </summary>
        private static void SaveConfigXml()
        {
            try
            {
                // The same serializer arguments as CreateBackupConfig, so the backup and the saved
                // config use one output format.
                var configString = XmlHelper.XmlSerialize<MicroFlowConfig>(_config, false, false);
                System.IO.File.WriteAllText(_configPath, configString);
            }
            catch (Exception ex)
            {
                // The message is the same text UpdateLayoutVersion prints, so the console output
                // does not show which step failed to save.
                Console.WriteLine("Erro ao atualizar versão do reinf para 2.2.0.08 {0}", ex.Message);
            }
        }

        /// <summary>
        /// Writes the in-memory config, re-serialized rather than the original text, to Config.bkp
        /// in the folder, replacing any earlier backup. Running the tool twice therefore leaves a
        /// backup of the already upgraded config. It has no catch; a failure goes to
        /// UpdateLayoutVersion's catch.
        /// </summary>
        private static void CreateBackupConfig()
        {
            var backupConfigPath = System.IO.Path.Combine(_path, "Config.bkp");
            var configString = XmlHelper.XmlSerialize<MicroFlowConfig>(_config, false, false);
            System.IO.File.WriteAllText(backupConfigPath, configString);
        }
    }
}
