/*
 * Keeps one process-wide instance, created lazily under a lock, whose constructor registers the
 * CONNECTORCONTEXT object context from resources found beside the executing assembly.
 * SetConfiguration stores the connector's Connector, derives and creates its working folders, and
 * must run before any lookup helper, since those read the stored Connector and fail with a
 * NullReferenceException while it is still null. Plug-ins are context objects fetched by id and
 * cast to the wanted interface. A failed lookup is logged and returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Interfaces.CustomImplementation;
using lorlaTra.Client.Interface.Interfaces.DirectoryDistributorService;
using lorlaTra.Client.Interface.Interfaces.Transformation;
using lorlaTra.Client.Interface.Model.LogTrace;
using lorlaTra.Client.Interface.Model.Output;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using JalvaTec.Core.Application;
using log4net.Config;

namespace lorlaTra.Client.Core
{
	/// <summary>
	/// Process-wide singleton of a connector: the CONNECTORCONTEXT object context, the loaded
	/// Config.xml and the connector's working folders (modelled on AgentApplicationManager).
	/// </summary>
	public class ConnectorApplicationManager
	{
		static readonly string CONTEXT_NAME = "CONNECTORCONTEXT";
		/// <summary>
		/// One lock guards both the lazy creation of _instance and every read or write of
		/// _configuration.
		/// </summary>
		static object _lock = new object();
		static ConnectorApplicationManager _instance;
		/// <summary>
		/// Static, so the stored configuration is shared by the whole process.
		/// </summary>
		static Connector _configuration;

		/// <summary>
		/// Private, so instances can only come from Instance.
		/// </summary>
		ConnectorApplicationManager()
		{
			CreateContext();
		}

		public static ConnectorApplicationManager Instance
		{
			get
			{
				// Locking on every read means two threads that race on first access still end up
				// with one instance.
				lock (_lock)
				{
					if (_instance == null)
						_instance = new ConnectorApplicationManager();

					return _instance;
				}
			}
		}

		#region [Properties]

		/// <summary>The agent's Transfer folder, where signal (.err) files go: Agent\Activated\Con_Id\Bin → Agent\Transfer.</summary>
		public string TransferDirectoryAgent { get; set; }
		public string DataDirectory { get; set; }
		public string WorkFolderDirectory { get; set; }

		#endregion

		static string GetCurrentAssemblyDirectory()
		{
			// CodeBase is a file URI; LocalPath turns it into a plain file-system path.
			var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
			return Path.GetDirectoryName(uri.LocalPath);
		}

		static void CreateContext()
		{
			var appContext = new ApplicationContextData()
			{
				ConnectionString = String.Empty,
				DBProviderKind = DBProviderEnum.NON_SQL,
				ConfigurationLocations = new List<string>(ApplicationHelper.GetAllResources(new[] { GetCurrentAssemblyDirectory() }))
			};

			// The context is created only when none of that name exists yet, so an earlier
			// registration is kept.
			if (!ApplicationContextManager.HasContext(CONTEXT_NAME))
				ApplicationContextManager.CreateContext(CONTEXT_NAME, appContext);
		}

		/// <summary>
		/// Points the log files of logger.xml (beside the binaries) at the connector's Log folder and
		/// configures log4net with it. The configuration may still be null on the first call.
		/// </summary>
		public void SetLogConfiguration(Connector configuration)
		{
			var loggerPath = Path.Combine(GetCurrentAssemblyDirectory(), "logger.xml");
			// Without logger.xml, log4net is left unconfigured and nothing is written.
			if (!File.Exists(loggerPath))
				return;

			// The Log folder is a sibling of the binaries folder, for example ...\Con1\Bin gives
			// ...\Con1\Log.
			var folder = Path.Combine(Path.GetDirectoryName(GetCurrentAssemblyDirectory()), "Log");
			var document = new System.Xml.XmlDocument();
			document.Load(loggerPath);
			// Only the file value of these two named appenders is rewritten; an appender that is
			// not present keeps its XML unchanged.
			var node = document.SelectSingleNode("log4net/appender[@name='LogDefaultRollingFile']/file/@value");
			if (node != null)
				node.Value = Path.Combine(folder, "logdefault.txt");
			node = document.SelectSingleNode("log4net/appender[@name='LogErrorRollingFile']/file/@value");
			if (node != null)
				node.Value = Path.Combine(folder, "logexception.txt");
			// The rewritten paths are saved back into logger.xml, so the file on disk keeps
			// pointing at this Log folder.
			document.Save(loggerPath);

			XmlConfigurator.Configure(new FileInfo(loggerPath));
		}

		public void SetConfiguration(Connector configuration)
		{
			lock (_lock)
			{
				// For binaries in ...\Activated\Con1\Bin this is ...\Activated\Con1. Data then
				// becomes ...\Con1\Data, and WorkFolder becomes ...\Con1\Data\WorkFolder.
				var directory = Path.GetDirectoryName(GetCurrentAssemblyDirectory());

				DataDirectory = Path.Combine(directory, "Data");
				WorkFolderDirectory = Path.Combine(DataDirectory, "WorkFolder");
				TransferDirectoryAgent = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(directory)), "Transfer");

				// CreateDirectory also creates Data as an intermediate folder and does nothing
				// when the folder already exists.
				Directory.CreateDirectory(WorkFolderDirectory);
				Directory.CreateDirectory(TransferDirectoryAgent);

				_configuration = configuration;
			}
		}

		public Connector GetConfiguration()
		{
			lock (_lock)
			{
				return _configuration;
			}
		}

		public object GetObject(string contextName, string key)
		{
			return ApplicationContextManager.GetContext(contextName).GetObject(key);
		}

		/// <summary>Objects are looked up by the simple type name, as AgentApplicationManager does.</summary>
		public T GetObject<T>(string contextName)
		{
			// The cast throws InvalidCastException when the object under that name is of another
			// type.
			return (T)GetObject(contextName, typeof(T).Name);
		}

		public OutputDirectory GetOutputDirectory(Guid guid)
		{
			// Returns null when no output has that Guid, and the first match when several do.
			return GetConfiguration().OutputDirectories.FirstOrDefault(o => o.Guid == guid);
		}

		public string GetServerPackage()
		{
			return GetConfiguration().ServerPackage;
		}

		public LogTraceConfiguration GetLogTraceConfiguration(Guid guid)
		{
			return GetConfiguration().LogTraceConfigurations.FirstOrDefault(l => l.Guid == guid);
		}

		public TransportAction GetTransportActionByGuid(Guid guid)
		{
			return GetConfiguration().TransportActions.FirstOrDefault(t => t.Id == guid);
		}

		public ITransformationAssembly GetTransformationAssembliesInstanceByClassName(string className)
		{
			return GetPlugIn<ITransformationAssembly>(className);
		}

		public IDirectoryDistributorService GetDirectoryDistributorServiceInstanceByClassName(string className)
		{
			return GetPlugIn<IDirectoryDistributorService>(className);
		}

		public ICustomImplementation GetCustomImplementationInstanceByClassName(string className)
		{
			return GetPlugIn<ICustomImplementation>(className);
		}

		/// <summary>A plug-in is the context object with that id; null when none is defined.</summary>
		T GetPlugIn<T>(string className) where T : class
		{
			try
			{
				// The as cast gives null when the object is not a T, and the catch turns any
				// lookup exception into null.
				return GetObject(CONTEXT_NAME, className) as T;
			}
			catch (Exception ex)
			{
				LogHelper.Error("Não foi possível carregar o objeto '{0}'. {1}", className, ex.Message);
				return null;
			}
		}
	}
}
