/*
 * Boots and shuts down the connector service. Start first loads Config.xml, after an optional
 * pre-start custom step and config-parameter substitution. A successful load stores the Connector
 * in _configurationConnector and registers it with ConnectorApplicationManager. Only then does
 * Start initialise Heartbeat, create the Data folder tree, and launch one ThreadManager per active
 * ActionManager plus a directory-failure thread. A failed load is handed to a recovery process
 * that signals _autoResetEvent, after which loading is retried. Stop clears the running flags of
 * the ThreadManagers it started.
 */
using lorlaTra.Client.Core.Controller.Failures.OutputProcess;
using lorlaTra.Client.Core.Controller.Failures.Processes;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Core.Controller.Logger.Monitoring;
using lorlaTra.Client.Core.Controller.Threading;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Exceptions;
using lorlaTra.Client.Interface.Interfaces;
using lorlaTra.Client.Interface.Interfaces.CustomImplementation;
using lorlaTra.Client.Interface.Interfaces.Processes;
using lorlaTra.Client.Interface.Model.Exceptions;
using lorlaTra.Client.Interface.Model.Monitoring;
using lorlaTra.Client.Interface.Model.Output;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.ProcessInterface;
using torrelio.Heartbeat;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace lorlaTra.Client.Core.Controller
{
    /// <summary>
    /// Implements IManager; on every successful load this instance is handed through
    /// FileSystemWatcherInvoker to WatcherEvents together with the config file text.
    /// </summary>
    public class EDocsClientConnectorManager : IManager
    {
        /// <summary>
        /// Deserialized Config.xml. It stays null until a load succeeds, and Start returns early
        /// while it is null; the heartbeat, folder and thread steps all read from it.
        /// </summary>
        private Connector _configurationConnector;

        /// <summary>
        /// Created unsignaled. LoadConfigurationXml passes it to the configuration-failure
        /// recovery, blocks on WaitOne until that recovery sets it, and then retries the load; Stop
        /// closes it.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent;

        /// <summary>
        /// One entry per ActionManager that was active at Start; Stop walks this list to stop their
        /// threads.
        /// </summary>
        private List<ThreadManager> _threadManagers;

        private bool _writeSignalFilesFlag;

        private bool _verifierThreadsFlag;

        private bool _senderLogsCompressorFlag;

        /// <summary>
        /// Its DirectoryFailureProcess runs on a separate thread started at the end of Start; that
        /// thread is not kept in _threadManagers.
        /// </summary>
        private DirectoryFailureManager _directoryFailureManager;

        private ConfigParameters _xmlConfigPrm;

        public EDocsClientConnectorManager()
        {
            _autoResetEvent = new AutoResetEvent(false);
            _threadManagers = new List<ThreadManager>();
            _directoryFailureManager = new DirectoryFailureManager();

            _writeSignalFilesFlag = true;
            _verifierThreadsFlag = true;
            _senderLogsCompressorFlag = true;

            // Names the thread that constructs the manager, separate from the worker threads named
            // after action managers.
            SetThreadName();
        }

        private static void SetThreadName()
        {
            System.Threading.Thread.CurrentThread.Name = "LorlaTraManager";
        }

        public void Start()
        {
            // Must run first: it fills _configurationConnector and initialises ConfigPrmHelper,
            // both read by the heartbeat setup and folder creation below. It returns after
            // success, or after a failure that is not an EDocsApplicationException.
            LoadConfigurationXml();
            if (_configurationConnector == null)
                return;
            // Name and description come from the configuration just loaded; when CUSTOMERNAME has
            // no value, the heartbeat is registered with customer "unknown".
            Heartbeat.Instance.Initialize("LorlaTra", ConnectorApplicationManager.Instance.GetConfiguration().Name, "", ConnectorApplicationManager.Instance.GetConfiguration().Description, ConfigPrmHelper.Instance.FindValue("CUSTOMERNAME") != null ? ConfigPrmHelper.Instance.FindValue("CUSTOMERNAME") : "unknown");
            Heartbeat.Instance.AddSynchronization(new UpdateConfig(), "CONFIG");
            // Folders are created before any worker thread starts, so the processes find their
            // Processing, Unprocessed and tra_ directories in place.
            CreateFolders();

            if (_configurationConnector != null)
            {
                Heartbeat.Instance.SendMessage("Inicializando action managers", torrelio.Heartbeat.Core.Model.MessageSeverity.Info);

                foreach (ActionManager actionManager in _configurationConnector.ActionManager)
                {
                    // Inactive action managers are only reported, as a heartbeat warning and a log
                    // line, and get no threads.
                    if (actionManager.Active)
                    {
                        Heartbeat.Instance.SendMessage(string.Format("Action manager: {0} - [ATIVADA]", actionManager.Name), torrelio.Heartbeat.Core.Model.MessageSeverity.Info);

                        LogHelper.Info("Iniciando criação da ActionManager '{0}' Guid: {1}", actionManager.Name, actionManager.Id.ToString());
                        // Each ThreadManager starts two threads for this action manager: its main
                        // process and its failure-recovery loop.
                        ThreadManager threadManager = new ThreadManager();
                        threadManager.Start(actionManager);
                        _threadManagers.Add(threadManager);
                    }
                    else
                    {
                        Heartbeat.Instance.SendMessage(string.Format("Action manager: {0} - [DESATIVADA]", actionManager.Name), torrelio.Heartbeat.Core.Model.MessageSeverity.Warning);
                        LogHelper.Info("A ActionManager '{0}' não será criada devido não estar ativa no xml de configuração. Guid da ActionManager: {1}", actionManager.Name, actionManager.Id.ToString());
                    }
                }

                // Named after the connector; the reference is not kept, so Stop does not address
                // this thread.
                Thread th = new Thread(_directoryFailureManager.DirectoryFailureProcess);
                th.Name = "TH_FAI - " + _configurationConnector.Name;
                th.Start();
            }
        }

        private void CreateFolders()
        {
            // Data sits beside the folder holding the assembly. For an assembly at
            // C:\App\bin\x.dll, two GetDirectoryName calls give C:\App, so the result is
            // C:\App\Data.
            string dataDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Data");
            CreateWorkFolders(dataDirectory);
            CreateTransportActionsFolder(dataDirectory);
        }

        private void CreateWorkFolders(string dataDirectory)
        {
            //Data
            string workFolder = Path.Combine(dataDirectory, "WorkFolder");
            Directory.CreateDirectory(workFolder);

            // outputDirectory
            foreach (OutputDirectory outputDirectory in _configurationConnector.OutputDirectories)
            {
                // Layout per output directory is Data\WorkFolder\<Guid>\Processing and
                // Data\WorkFolder\<Guid>\Unprocessed; folders that already exist are left as they
                // are.
                string outDirectory = Path.Combine(workFolder, outputDirectory.Guid.ToString());
                if (!DirectoryExists(outDirectory))
                    Directory.CreateDirectory(outDirectory);

                string processing = Path.Combine(outDirectory, "Processing");
                if (!DirectoryExists(processing))
                    Directory.CreateDirectory(processing);

                string unprocessed = Path.Combine(outDirectory, "Unprocessed");
                if (!DirectoryExists(unprocessed))
                    Directory.CreateDirectory(unprocessed);
            }
        }

        private void CreateTransportActionsFolder(string dataDirectory)
        {
            // transportActions
            foreach (TransportAction transportAction in _configurationConnector.TransportActions)
            {
                // One folder per transport action, named tra_ followed by its Id, each with an
                // Unprocessed subfolder; nothing is removed for actions no longer in the
                // configuration.
                string traFolder = Path.Combine(dataDirectory, string.Concat("tra_", transportAction.Id));
                if (!DirectoryExists(traFolder))
                    Directory.CreateDirectory(traFolder);

                string unprocessed = Path.Combine(traFolder, "Unprocessed");
                if (!DirectoryExists(unprocessed))
                    Directory.CreateDirectory(unprocessed);
            }
        }

        private void LoadConfigurationXml()
        {
            ConnectorApplicationManager.Instance.SetLogConfiguration(_configurationConnector);
            // ConfigParameters lies one level above the parent of Data and Conf. With the assembly
            // at C:\App\bin\x.dll, three GetDirectoryName calls yield C:\, so the folder is
            // C:\ConfigParameters.
            string rootDir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))), "ConfigParameters");

            ConfigPrmHelper.Instance.Initialize(rootDir);

            try
            {
                // The optional pre-start step runs before Config.xml is read and never throws out
                // of its method, so a failure in it does not stop the load.
                ExecutePreConfigStart();

                LogHelper.Info("Iniciando processo de carregamento do xml de configuração.");
                string directoryPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Conf");
                if (DirectoryExists(directoryPath))
                {
                    string filePath = Path.Combine(directoryPath, "Config.xml");
                    if (FileExists(filePath))
                    {
                        try
                        {
                            string configFile = File.ReadAllText(filePath);

                            // Config parameters from rootDir are substituted into the raw XML text
                            // before deserialization, so the Connector holds the resolved values.
                            configFile = ConfigPrmHelper.Instance.UpdateConfigParameters(configFile, rootDir);
                            _configurationConnector = SerializerHelper.XmlDeserialize<Connector>(configFile);
                            ConnectorApplicationManager.Instance.SetConfiguration(_configurationConnector);
                            // The watcher is created and enabled only after the configuration is
                            // registered; each successful load replaces the watcher held by
                            // FileSystemWatcherInvoker.
                            FileSystemWatcherInvoker.Invoke(filePath, WatcherTypeEnum.EspecificFile, this);
                            FileSystemWatcherInvoker.Start();
                            LogHelper.Info("O arquivo de configuração foi carregado com sucesso.");
                        }
                        catch (XmlException ex)
                        {
                            LogHelper.Error("Erro ao deserializar o XML de configuração: {0}", ex.ToString());
                            var exceptionDetail = new ExceptionDetailsVO
                            {
                                Type = ExceptionEnums.ConfigurationFileNotFound,
                                Code = Convert.ToInt32(ExceptionCodeEnum.ConfigurationFileNotFound),
                                Message = string.Format("O arquivo de configuração: '{0}' está inválido.", filePath),
                                Description = null
                            };

                            throw new EDocsApplicationException(exceptionDetail);
                        }
                    }
                    else
                    {
                        var exceptionDetail = new ExceptionDetailsVO
                        {
                            Type = ExceptionEnums.ConfigurationFileNotFound,
                            Code = Convert.ToInt32(ExceptionCodeEnum.ConfigurationFileNotFound),
                            Message = string.Format("O arquivo de configuração: '{0}' não foi encontrado.", filePath),
                            Description = null
                        };

                        throw new EDocsApplicationException(exceptionDetail);
                    }
                }
                else
                {
                    var exceptionDetail = new ExceptionDetailsVO
                    {
                        Type = ExceptionEnums.ConfigurationDirectoryNotExists,
                        Code = Convert.ToInt32(ExceptionCodeEnum.ConfigurationDirectoryNotExists),
                        Message = string.Format("O diretório: '{0}' não foi encontrado.", directoryPath),
                        Description = null
                    };

                    throw new EDocsApplicationException(exceptionDetail);
                }
            }
            catch (EDocsApplicationException ex)
            {
                LogHelper.Error("Ocorreu um erro durante o carregamento do arquivo de configuração. O processo será transferido ao processo de recuperação de falhas. Mensagem: {0}.", ex.Message);
                var configurationFileFailureProcess = ConnectorApplicationManager.Instance.GetObject<ConfigurationFileFailureProcess>("CONNECTORCONTEXT");
                configurationFileFailureProcess.ProcessRecovery(_autoResetEvent, ex.ExceptionDetails, ClassTypeEnum.Configuration);
                _autoResetEvent.WaitOne();
                LoadConfigurationXml();
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("Ocorreu um erro durante o carregamento do arquivo de configuração. Mensagem: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reads Conf\ConfigStartService.xml when present, resolves the custom implementation named
        /// by its AssemblyName, and calls ProcessCustomImpl with the Conf directory path. A missing
        /// directory or file means no pre-start step, and every exception is logged at Info level
        /// and swallowed.
        /// </summary>
        private void ExecutePreConfigStart()
        {
            try
            {
                LogHelper.Info("Iniciando processo de inicialização de serviço.");
                string directoryPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Conf");
                if (DirectoryExists(directoryPath))
                {
                    string filePath = Path.Combine(directoryPath, "ConfigStartService.xml");
                    if (FileExists(filePath))
                    {
                        var xml = File.ReadAllText(filePath);
                        ConfigStartServiceVO configStartServiceVO =
                                 SerializerHelper.XmlDeserialize<ConfigStartServiceVO>(xml);
                        ICustomImplementation customImplementationClass =
                            ConnectorApplicationManager.Instance.GetCustomImplementationInstanceByClassName(configStartServiceVO.AssemblyName);
                        if (customImplementationClass != null)
                            customImplementationClass.ProcessCustomImpl(directoryPath);
                        else
                            LogHelper.Info("Não foi executar a implementação de pré-execução: '{0}' do serviço.", configStartServiceVO.AssemblyName);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info("Não foi possível processar a pré-execução ao iniciar o serviço. {0}", ex);
            }
        }

        private bool DirectoryExists(string directory)
        {
            return Directory.Exists(directory);
        }

        private bool FileExists(string file)
        {
            return File.Exists(file);
        }

        /// <summary>
        /// True when more than ThreadTimerVerifier milliseconds have passed since the main process
        /// last stamped LastExecution; for example, a last run 5000 ms ago against a limit of 3000
        /// gives true.
        /// </summary>
        private bool IsExceededIntervalOfResponseMainActionManager(ThreadManager threadManager)
        {
            return DateTime.Now.Subtract(threadManager.GetProcessLastExecution()).TotalMilliseconds > _configurationConnector.ThreadTimerVerifier;
        }

        /// <summary>
        /// Same test on the failure-recovery loop's timestamp; before that loop's first pass the
        /// timestamp is DateTime.MinValue, so the interval counts as exceeded.
        /// </summary>
        private bool IsExceededIntervalOfResponseFailureActionManager(ThreadManager threadManager)
        {
            return DateTime.Now.Subtract(threadManager.GetFailureProcessLastExecution()).TotalMilliseconds > _configurationConnector.ThreadTimerVerifier;
        }

        public void Stop()
        {
            Heartbeat.Instance.SendMessage("Serviço parado", torrelio.Heartbeat.Core.Model.MessageSeverity.Warning);
            Thread.Sleep(1000);
            _autoResetEvent.Close();

            _writeSignalFilesFlag = false;

            _verifierThreadsFlag = false;

            _senderLogsCompressorFlag = false;

            // Each ThreadManager only clears its processes' IsExecuting flags and the threads are
            // not joined, so each loop ends after its current pass and sleep, possibly after the
            // log lines below are written.
            foreach (ThreadManager threadManager in _threadManagers)
                threadManager.Stop();

            LogHelper.Info("Todas as threads foram finalizadas");
            LogHelper.Info("O serviço foi finalizado");
        }
    }
}
