/*
 * Builds a single process-wide agent manager on first access to Instance. That first access
 * rewrites the log4net file paths in logger.xml, then creates or reuses a named application
 * context from which objects are fetched by key or by type name. SetConfiguration derives the
 * working folders from the parent of the assembly's folder, creates any that are missing, gives
 * each transport action its own subfolder and stores the configuration for GetConfiguration. Both
 * methods share the singleton's lock, and the directory properties stay null until
 * SetConfiguration has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Model.Base;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using JalvaTec.Core.Application;

namespace lorlaTra.Client.Core
{
	public class AgentApplicationManager
	{
		/// <summary>
		/// Key under which the context is registered with ApplicationContextManager; CreateContext
		/// reuses a context already registered under it instead of making a second one.
		/// </summary>
		static readonly string CONTEXT_NAME = "AGENTCONTEXT";
		static ApplicationContext _context;
		static object _lock = new object();


		#region Singleton

		static AgentApplicationManager _instance;
        static Agent _configuration;

		/// <summary>
		/// Private, so instances come only from Instance; CreateContext runs while Instance holds
		/// _lock, so concurrent first callers wait until the log rewrite and context creation have
		/// finished.
		/// </summary>
		AgentApplicationManager()
		{
			CreateContext();
		}

		public static AgentApplicationManager Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
						_instance = new AgentApplicationManager();

					return _instance;
				}
			}
		}
        #endregion

        #region [Properties]

        public string TransferDirectory { get; set; }
        public string DataDirectory { get; set; }
        public string LogDirectory { get; set; }
        public string UnprocessedDirectory { get; set; }
        public string ActivatedDirectory { get; set; }
        public string ConnectorDirectory { get; set; }
        public string TransportDirectory { get; set; }

        #endregion



        #region " Métodos "

        /// <summary>
        /// The log configuration is rewritten before the context is built, and its path is then
        /// passed as LogPath; ConfigurationLocations comes from ApplicationHelper.GetAllResources
        /// over the assembly's own folder.
        /// </summary>
        static void CreateContext()
		{
			var currentAssemblyDirectoryName = GetCurrentAssemblyDirectory();
			var logConfigPath = Path.Combine(currentAssemblyDirectoryName, "logger.xml");
			InitializeLogConfiguration(logConfigPath);

			var appContext = new ApplicationContextData()
			{
				ConnectionString = String.Empty,
				DBProviderKind = DBProviderEnum.NON_SQL,
				LogPath = logConfigPath,
				ConfigurationLocations = new List<string>(ApplicationHelper.GetAllResources(new[] { currentAssemblyDirectoryName }))
			};

            

			if (ApplicationContextManager.HasContext(CONTEXT_NAME))
				_context = ApplicationContextManager.GetContext(CONTEXT_NAME);
			else
				_context = ApplicationContextManager.CreateContext(CONTEXT_NAME, appContext);
		}

		/// <summary>
		/// Points the two rolling-file appenders at the Log folder and saves logger.xml in place.
		/// Any failure to read, parse or save is logged and retried once per second, so the call
		/// returns only after an attempt fully succeeds.
		/// </summary>
		static void InitializeLogConfiguration(string loggerPath)
		{
            bool isContinue = false;

            while (!isContinue)
            {
                try
                {
                    // Parent of the assembly's folder: for an assembly in C:\App\bin the log
                    // folder is C:\App\Log, the same folder SetConfiguration uses as LogDirectory.
                    var folder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Log");
                    var description = File.ReadAllText(loggerPath);
                    var fileDebug = string.Format(@"{0}/logdefault.txt", folder);
                    var fileError = string.Format(@"{0}/logexception.txt", folder);
                    var document = new System.Xml.XmlDocument();
                    document.LoadXml(description);
                    // Only the value attribute of each matching appender's file element is
                    // replaced; an appender that is absent yields a null node and is left
                    // untouched.
                    var node = document.SelectSingleNode("log4net/appender[@name='LogDefaultRollingFile']/file/@value");

                    if (node != null)
                        node.Value = fileDebug;

                    node = document.SelectSingleNode("log4net/appender[@name='LogErrorRollingFile']/file/@value");

                    if (node != null)
                        node.Value = fileError;

                    document.Save(loggerPath);
                    isContinue = true;
                }
                catch (Exception exc)
                {
                    LogHelper.Error("Erro ai ler o arquivo de configuração do log4net. {0}", exc.ToString());
                    System.Threading.Thread.Sleep(1000);
                }
            }
		}

		static string GetCurrentAssemblyDirectory()
		{
			var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
			var path = Path.GetDirectoryName(uri.LocalPath);
			return path;
		}

		public T GetObject<T>()
		{
			// Uses the short type name as the key, so GetObject<Foo>() looks up "Foo"; the cast to
			// T throws if the stored object is of another type.
			return (T)_context.GetObject(typeof(T).Name);
		}

		public object GetObject(string key)
		{
			return _context.GetObject(key);
		}

		public ApplicationContext GetContext()
		{
			return _context;
		}

        public void SetConfiguration(Agent configuration)
		{
			lock (_lock)
			{
                // All seven folders hang off the parent of the assembly's folder; each missing one
                // is created, and existing ones are left alone.
                var directory = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

                LogDirectory = Path.Combine(directory, "Log");
                TransferDirectory = Path.Combine(directory, "Transfer");
                DataDirectory = Path.Combine(directory, "Data");
                UnprocessedDirectory = Path.Combine(directory, "Unprocessed");
                ActivatedDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Activated");
                ConnectorDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Connector");
                TransportDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Transport");

                if (!Directory.Exists(LogDirectory))
                    Directory.CreateDirectory(LogDirectory);

                if (!Directory.Exists(DataDirectory))
                    Directory.CreateDirectory(DataDirectory);

                if (!Directory.Exists(UnprocessedDirectory))
                    Directory.CreateDirectory(UnprocessedDirectory);

                if (!Directory.Exists(TransferDirectory))
                    Directory.CreateDirectory(TransferDirectory);

                if (!Directory.Exists(ActivatedDirectory))
                    Directory.CreateDirectory(ActivatedDirectory);

                if (!Directory.Exists(ConnectorDirectory))
                    Directory.CreateDirectory(ConnectorDirectory);

                if (!Directory.Exists(TransportDirectory))
                    Directory.CreateDirectory(TransportDirectory);

                // Sets each transport action's TransportAgentDirectory to Transport\Tra_ plus its
                // Id (Id 7 gives ...\Transport\Tra_7) and creates it; this changes the passed
                // configuration objects before they are stored.
                foreach (Connector connector in configuration.ConnectorList)
                    foreach (TransportAction transportAction in connector.TransportActions)
                    {
                        transportAction.TransportAgentDirectory = Path.Combine(TransportDirectory, "Tra_" + transportAction.Id);
                        if (!Directory.Exists(transportAction.TransportAgentDirectory))
                            Directory.CreateDirectory(transportAction.TransportAgentDirectory);
                    }

                _configuration = configuration;
			}
		}

        /// <summary>
        /// Returns null until a SetConfiguration call has completed; the shared lock makes this
        /// read wait while one is in progress.
        /// </summary>
        public Agent GetConfiguration()
		{
			lock (_lock)
			{
				return _configuration;
			}
		}
		#endregion
	}
}
