/*
 * Loads the application's configuration data once, when the object is built, and then answers
 * lookups over it. The general configuration picks the source. With the File provider, its
 * ConnectionString is read as a path to an encrypted XML file, which is decrypted and deserialized
 * whole. With any other provider, each list is pulled through the DataContextManager DAOs, and
 * email credentials are then deserialized from their stored XML. Mapper and layout objects are
 * built from their stored XML on the first GetMapperByGuid or GetLayoutByGuid call and cached in
 * the same configurationData object, so later calls only search the cached lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.Email;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
#pragma warning disable 1591

namespace ObvoNo.Map4Connect.Context.Service
{
    public class ConfigurationHelper
    {
        /// <summary>
        /// Holds everything the accessors read. One of the loaders sets it in the constructor, and
        /// the lazy mapper and layout loading later adds to it in place.
        /// </summary>
        private ConfigurationDataVO configurationData;
        private readonly GeneralConfigurationVO generalConfiguration;
        private readonly EventLogger eventLogger;
        /// <summary>
        /// Once-only guards for the lazy deserialization in GetLayoutByGuid and GetMapperByGuid.
        /// </summary>
        bool layoutAlreadyTry = false;
        bool mapperAlreadyTry = false;

        public ConfigurationHelper(GeneralConfigurationVO generalConfiguration)
        {
            this.generalConfiguration = generalConfiguration;
            this.eventLogger = new EventLogger("");

            // With the File provider, ConnectionString holds a file path rather than a database
            // connection string. Any other provider value goes to the database loader.
            if (this.generalConfiguration.DbProviderType == DbProviderTypeEnum.File)
            {
                LoadConfigurationFromFile();
            }
            else
            {
                LoadConfigurationDataByDataBase();
            }

            // Every loader catches its errors and leaves configurationData null on failure. A
            // null here logs and ends the process with exit code 0, so the accessors below assume
            // the field is set.
            if (this.configurationData == null)
            {
                WriteCriticalError("Ocorreu um erro durante o carregamento das configurações, o processo será encerrado", true);
            }
        }

        /// <summary>
        /// Reads the file named by PhysicalConfigurationData as UTF-8, decrypts it and deserializes
        /// it. A missing file or any error leaves configurationData as it was and logs nothing. It
        /// reverses the steps of WritePhysicalConfigurationData.
        /// </summary>
        private void LoadConfigurationByPhysicalFile()
        {
            if (FileHelper.Exists(generalConfiguration.PhysicalConfigurationData))
            {
                try
                {
                    string content = FileHelper.ReadAllText(this.generalConfiguration.PhysicalConfigurationData, Encoding.UTF8);
                    content = UtilHelper.DecryptValue(content);
                    configurationData = SerializerHelper.Instance.XmlDeserialize<ConfigurationDataVO>(content);
                }
                catch (Exception)
                {
                }
            }
        }

        private void LoadConfigurationFromFile()
        {
            if (!string.IsNullOrEmpty(this.generalConfiguration.ConnectionString))
            {
                string content = System.IO.File.ReadAllText(this.generalConfiguration.ConnectionString);
                
                try
                {
                    // Content is decrypted before it is deserialized, so the file must hold
                    // UtilHelper.EncryptValue output of a serialized ConfigurationDataVO, which is
                    // what WritePhysicalConfigurationData writes.
                    content = UtilHelper.DecryptValue(content);
                    this.configurationData = SerializerHelper.Instance.XmlDeserialize<ConfigurationDataVO>(content);
                }
                catch (Exception ex)
                {
                    this.eventLogger.Error(string.Format("Não foi possivel carregar o arquivo de configuração: '{0}', Mensagem: '{1}', StackTrace: '{2}'",
                                                        this.generalConfiguration.ConnectionString, ex.Message, ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Public so the data can be reloaded from the database on an existing instance. The field
        /// is cleared first, so if any DAO call or the email step throws, configurationData ends
        /// null rather than half-filled. With an empty ConnectionString nothing is loaded and the
        /// previous data is kept.
        /// </summary>
        public void LoadConfigurationDataByDataBase()
        {
            if (!string.IsNullOrEmpty(this.generalConfiguration.ConnectionString))
            {
                configurationData = null;

                try
                {
                    // Order matters: the email step iterates EmailTables, which
                    // LoadLastConfigurationDataValues fills.
                    LoadLastConfigurationDataValues();
                    LoadChildConfigurationDataValues();
                }
                catch (Exception ex)
                {
                    this.eventLogger.Error(string.Format("Não foi possivel carregar as configurações da base de dados, Mensagem: '{0}', StackTrace: '{1}'", ex.Message, ex.StackTrace));
                    configurationData = null;
                }
            }
        }

        /// <summary>
        /// Replaces configurationData with a new object and fills each list from its DAO in turn. A
        /// null DAO, left by a failed DataContextManager setup, throws a NullReferenceException
        /// that the caller catches.
        /// </summary>
        private void LoadLastConfigurationDataValues()
        {
            this.configurationData = new ConfigurationDataVO();

            this.configurationData.DataTypes = DataContextManager.Instance.GetDataTypeDAOImpl().GetDataTypes();
            this.configurationData.Folders = DataContextManager.Instance.GetFolderDAOImpl().GetFolders();
            this.configurationData.LayoutTables = DataContextManager.Instance.GetLayoutDAOImpl().GetLayouts();
            this.configurationData.MapperTables = DataContextManager.Instance.GetMapperDAOImpl().GetMappers();
            this.configurationData.Packages = DataContextManager.Instance.GetPackageDAOImpl().GetPackages();
            this.configurationData.Users = DataContextManager.Instance.GetUserDAOImpl().GetUsers();
            this.configurationData.EmailTables = DataContextManager.Instance.GetEmailDAOImpl().GetEmails();
            this.configurationData.Projects = DataContextManager.Instance.GetProjectDAOImpl().GetProjects();
        }

        /// <summary>
        /// Deserializes the email tables into email credential objects
        /// </summary>
        private void LoadChildConfigurationDataValues()
        {
            bool isFirstLog = true;
            StringBuilder emailCredentialsNotDeserialized = new StringBuilder();

            #region Load Email Configuration

            // Each stored email row carries its credential as XML. A row that fails to parse is
            // skipped, so the remaining credentials still load.
            foreach (EmailTableVO tbEmail in this.configurationData.EmailTables)
            {
                try
                {
                    EmailCredentialVO emailCredential = SerializerHelper.Instance.XmlDeserialize<EmailCredentialVO>(tbEmail.ValueContent);
                    this.configurationData.Emails.Add(emailCredential);
                }
                catch (Exception ex)
                {
                    // Only the first failure reaches the event log because isFirstLog turns false
                    // after it. With three bad rows, one entry is logged and two are skipped
                    // silently.
                    isFirstLog = LogInEventViewer(isFirstLog, tbEmail.ValueContent, ex);
                }
            }

            #endregion Load Email Configuration

            if (!string.IsNullOrEmpty(emailCredentialsNotDeserialized.ToString()))
            {
                this.eventLogger.Error(emailCredentialsNotDeserialized.ToString());
            }
        }

        /// <summary>
        /// Logs only while isFirstLog is true and returns the updated flag, which the caller must
        /// pass back in for the next row.
        /// </summary>
        private bool LogInEventViewer(bool isFirstLog, string valueContent, Exception exception)
        {
            if (isFirstLog)
            {
                this.eventLogger.Error(string.Format("Não foi possivel deserializar o xml: '{0}', Mensagem: '{1}', StackTrace: '{2}'", valueContent,
                                                    exception.Message, exception.StackTrace));
                isFirstLog = false;
            }

            return isFirstLog;
        }

        /// <summary>
        /// Serializes the current data to XML, encrypts it and writes it as UTF-8 to
        /// PhysicalConfigurationData, replacing any existing file.
        /// </summary>
        private void WritePhysicalConfigurationData()
        {
            string xmlConfigurationData = SerializerHelper.Instance.XmlSerialize<ConfigurationDataVO>(this.configurationData);
            xmlConfigurationData = UtilHelper.EncryptValue(xmlConfigurationData);
            File.WriteAllText(this.generalConfiguration.PhysicalConfigurationData, xmlConfigurationData, Encoding.UTF8);
        }

        public ConfigurationDataVO GetConfigurationData()
        {
            return this.configurationData;
        }

        /// <summary>
        /// This class adds to Mappers only inside GetMapperByGuid, and to Layouts only inside
        /// GetLayoutByGuid, so these two lists may lack the deserialized items until those lookups
        /// have run once.
        /// </summary>
        public List<MapperVO> GetMappers()
        {
            return this.configurationData.Mappers;
        }

        public List<LayoutVO> GetLayouts()
        {
            return this.configurationData.Layouts;
        }

        public List<LayoutTableVO> GetLayoutTables()
        {
            return this.configurationData.LayoutTables;
        }

        public List<DataTypeVO> GetDataTypes()
        {
            return this.configurationData.DataTypes;
        }

        public List<UserVO> GetUsers()
        {
            return this.configurationData.Users;
        }

        public MapperVO GetMapperByGuid(string mapperGuid)
        {
            // The flag is set before the loop, so a mapper whose XML fails is never retried and
            // simply stays absent. Example: three rows with one malformed leave two cached
            // mappers, and every later call searches only those two.
            if (!mapperAlreadyTry && configurationData.MapperTables.Count > 0)
            {
                mapperAlreadyTry = true;

                foreach (MapperTableVO tbMapper in configurationData.MapperTables)
                {
                    try
                    {
                        MapperVO iMapper = SerializerHelper.Instance.XmlDeserialize<MapperVO>(tbMapper.ValueContent);
                        configurationData.Mappers.Add(iMapper);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // Returns the first match by GUID, or null when none matches; with duplicate GUIDs the
            // earlier row wins.
            return configurationData.Mappers.FirstOrDefault(mapper => mapper.MapperGuid == mapperGuid);
        }

        public LayoutVO GetLayoutByGuid(string layoutGuid)
        {
            // Same once-only lazy load as GetMapperByGuid, reading LayoutTables into Layouts.
            if (!layoutAlreadyTry && configurationData.LayoutTables.Count > 0)
            {
                layoutAlreadyTry = true;

                foreach (LayoutTableVO tbLayout in configurationData.LayoutTables)
                {
                    try
                    {
                        LayoutVO iLayout = SerializerHelper.Instance.XmlDeserialize<LayoutVO>(tbLayout.ValueContent);
                        configurationData.Layouts.Add(iLayout);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return configurationData.Layouts.FirstOrDefault(layout => layout.LayoutGuid == layoutGuid);
        }

        public DataTypeVO GetDataTypeByGuid(string dataTypeGuid)
        {
            // Data types and users are searched directly because the loaders fill both lists; each
            // search returns null when nothing matches.
            return configurationData.DataTypes.FirstOrDefault(dataType => dataType.DataTypeGuid == dataTypeGuid);
        }

        public UserVO GetUserById(int userId)
        {
            return configurationData.Users.FirstOrDefault(user => user.Id == userId);
        }

        private void WriteCriticalError(string message, bool isToCloseApplication = false)
        {
            if (this.eventLogger != null)
            {
                this.eventLogger.Error(message);
            }

            if (isToCloseApplication)
            {
                Environment.Exit(0);
            }
        }
    }
}
