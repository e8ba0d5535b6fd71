/*
 * Builds the process-wide execution context once. It checks that the global configuration file
 * exists, reads the general configuration, creates the ConfigurationHelper from it, and passes the
 * loaded data types to the XML schema and text parser factories. A missing file or any exception
 * during this setup is logged and ends the process.
 */
using System;
using System.IO;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Parser.Service;
using ObvoNo.Map4Connect.Helper.General;

namespace ObvoNo.Map4Connect.Context.Service
{
    public class ContextManager
    {
        private static ContextManager _instance;
        private static readonly object SyncRoot;
        private GeneralConfigurationVO _generalConfiguration;
        private EventLogger _eventLogger;
        private XmlSchemaParserFactory _xmlSchemaParserFactor;
        private TextParserFactory _textParserFactory;
        private ConfigurationHelper _configurationHelper;
        
        /// <summary>
        /// The static constructor builds the instance eagerly, so the first use of ContextManager
        /// runs the whole configuration load. The lock in Instance only guards re-creation when the
        /// field is null.
        /// </summary>
        static ContextManager()
        {
            SyncRoot = new object();
            _instance = new ContextManager();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ContextManager Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new ContextManager();
                    }
                }

                return _instance;
            }
        }

        private ContextManager()
        {
            try
            {
                InicializeVariables();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Order matters: the general configuration must be loaded before ConfigurationHelper,
        /// whose constructor reads its DbProviderType. The helper must exist before its data types
        /// can be passed on.
        /// </summary>
        private void InicializeVariables()
        {
            try
            {
                _eventLogger = new EventLogger("");

                string globalConfigFile = UtilHelper.GetGlobalConfigurationPath();

                if (File.Exists(globalConfigFile))
                {
                    LoadGeneralConfiguration();

                    // Created through InstanceFactory with the general configuration as the only
                    // constructor argument. In database mode this starts DataContextManager, which
                    // reads the global configuration again by itself.
                    _configurationHelper = InstanceFactory.Instance.GetInstance<ConfigurationHelper>(new object[] { this._generalConfiguration });

                    var dataTypes = _configurationHelper.GetDataTypes();
                    // Both factories receive the list returned by the same GetDataTypes call.
                    _xmlSchemaParserFactor = new XmlSchemaParserFactory(dataTypes);
                    _textParserFactory = new TextParserFactory(dataTypes);
                }
                else
                {
                    WriteCriticalError("O arquivo de configuração 'global.config' não está no diretório raiz da aplicação, com isso a aplicação será encerrada", true);
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are logged as two separate entries before the process
                // exits with code 0.
                string generalExceptionMessage = String.Format("Ocorreu um erro durante o carregamento do contexto de execução. Mensagem: '{0}'", ex.Message);
                this._eventLogger.Error(generalExceptionMessage);
                
                string generalExceptionStackTrace = String.Format("Ocorreu um erro durante o carregamento do contexto de execução. StackTrace: '{0}'", ex.StackTrace);
                this._eventLogger.Error(generalExceptionStackTrace);

                Environment.Exit(0);
            }
        }

        private void LoadGeneralConfiguration()
        {
            try
            {
                // Errors are swallowed here, which leaves _generalConfiguration null; that null is
                // what ConfigurationHelper then receives and GetGeneralConfiguration returns.
                this._generalConfiguration = UtilHelper.GetGeneralConfiguration(LicenseController.GlobalConfigurationFileName);
            }
            catch
            {
            }
        }

        public void WriteCriticalError(string message, bool isToCloseApplication = false)
        {
            if (this._eventLogger != null)
            {
                this._eventLogger.Error(message);
            }

            if (isToCloseApplication)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Gets the path of a file in the application's parent directory.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>System.String.</returns>
        public static string GetCurrentAssemblyDirectory(string fileName)
        {
            // Joins the file name onto UtilHelper.GetParentPath. When that returns null, the bare
            // name is returned, and file APIs then resolve it against the working directory.
            string exeConfigPath = UtilHelper.GetParentPath();

            if (exeConfigPath != null)
            {
                return Path.Combine(exeConfigPath, fileName);
            }

            return fileName;
        }

        public GeneralConfigurationVO GetGeneralConfiguration()
        {
            return this._generalConfiguration;
        }

        public XmlSchemaParserFactory GetXmlParserFactory()
        {
            return this._xmlSchemaParserFactor;
        }

        public TextParserFactory GetTextParserFactory()
        {
            return this._textParserFactory;
        }

        public ConfigurationHelper GetConfigurationHelper()
        {
            return this._configurationHelper;
        }
    }
}
