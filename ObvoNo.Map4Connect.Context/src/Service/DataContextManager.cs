/*
 * Holds one data access object per configuration entity and hands each out through a getter. All
 * of them are built from the connection string and provider type in the global configuration file.
 * The static constructor creates the single instance, which builds the DAOs at once, and
 * ConfigurationHelper pulls its lists through these getters when it loads from a database.
 * Construction never throws: InicializeDAO logs an exception, and the affected DAOs stay null.
 */
using System;
using System.IO;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.All;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.DataType;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Email;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Folder;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.History;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Layout;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Mapper;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Package;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Project;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.ProjectCheckoutItem;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.User;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

namespace ObvoNo.Map4Connect.Context.Service
{
    public class DataContextManager
    {
        #region fields

        /// <summary>
        /// Created eagerly by the static constructor. The lock in Instance only covers re-creation
        /// when the field is null.
        /// </summary>
        private static DataContextManager _instance;
        private static readonly object SyncRoot;
        /// <summary>
        /// Each DAO field stays null until InicializeDAO assigns it, and remains null if setup
        /// stops before reaching it.
        /// </summary>
        private UserDAOImpl _userDAOImpl;
        private DataTypeDAOImpl _dataTypeDAOImpl;
        private LayoutDAOImpl _layoutDAOImpl;
        private MapperDAOImpl _mapperDAOImpl;
        private FolderDAOImpl _folderDAOImpl;
        private PackageDAOImpl _packageDAOImpl;
        private EmailDAOImpl _emailDAOImpl;
        private ProjectDAOImpl _projectDAOImpl;
        private ProjectCheckoutItemDAOImpl _projectCheckoutItemDAOImpl;
        private HistoryDAOImpl _historyDAOImpl;
        private AllDAOImpl _allDAOImpl;

        #endregion

        #region constructors

        static DataContextManager()
        {
            SyncRoot = new object();
            _instance = new DataContextManager();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static DataContextManager Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new DataContextManager();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DataContextManager" /> class from being created.
        /// </summary>
        private DataContextManager()
        {
            // Failures are swallowed at every level down to InicializeDAO, which logs them. Any DAO
            // that was not built stays null, and its getter returns null, so callers such as
            // ConfigurationHelper fail with a NullReferenceException.
            try
            {
                InicializeVariables();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void InicializeVariables()
        {
            try
            {
                this.InicializeDAO();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to inicialize dao object and set it to use with all classes which its reference it
        /// </summary>
        /// <remarks></remarks>
        public void InicializeDAO()
        {
            // Reads the global configuration by itself instead of taking it from ContextManager,
            // so the two singletons load it independently. When the file yields null, nothing is
            // built and nothing is logged, so every getter returns null. Calling this again
            // rebuilds all DAOs from the file's current contents.
            try
            {
                GeneralConfigurationVO generalConfiguration = UtilHelper.GetGeneralConfiguration(LicenseController.GlobalConfigurationFileName);

                if ( generalConfiguration != null )
                {
                    string connectionString = generalConfiguration.ConnectionString;
                    DbProviderTypeEnum dbProviderTypeEnum = generalConfiguration.DbProviderType;

                    // Assignments run in this order, so if one DAO constructor throws, the ones
                    // above it keep their new objects and the ones below keep their previous
                    // value, which is null on first setup.
                    this._dataTypeDAOImpl = new DataTypeDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._userDAOImpl = new UserDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._layoutDAOImpl = new LayoutDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._mapperDAOImpl = new MapperDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._folderDAOImpl = new FolderDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._packageDAOImpl = new PackageDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._emailDAOImpl = new EmailDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._projectDAOImpl = new ProjectDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._projectCheckoutItemDAOImpl = new ProjectCheckoutItemDAOImpl(connectionString, dbProviderTypeEnum, false);
                    this._historyDAOImpl = new HistoryDAOImpl(connectionString, dbProviderTypeEnum, false);
                    // AllDAOImpl is the only DAO given true as the third argument; every other DAO
                    // gets false.
                    this._allDAOImpl = new AllDAOImpl(connectionString, dbProviderTypeEnum, true);
                }
            }
            catch (Exception ex)
            {
                new EventLogger("").Error("DataContextManager.InicializeDAO failed: " + ex);
                
            }
        }

        private string LoadCurrentDbFileLocation()
        {
            // Returns ConnectionString when it names an existing file. Otherwise it falls back to
            // Data\db_beta.db under the application's parent path, for example when
            // ConnectionString points to a file that has been removed.
            var generalConfigData = UtilHelper.GetGeneralConfiguration(LicenseController.GlobalConfigurationFileName);

            if (generalConfigData != null && File.Exists(generalConfigData.ConnectionString))
            {
                return generalConfigData.ConnectionString;
            }

            return Path.Combine(UtilHelper.GetParentPath(), "Data\\db_beta.db");
        }

        public UserDAOImpl GetUserDAOImpl()
        {
            return _userDAOImpl;
        }

        public DataTypeDAOImpl GetDataTypeDAOImpl() 
        {
            return _dataTypeDAOImpl;
        }

        public LayoutDAOImpl GetLayoutDAOImpl() 
        {
            return _layoutDAOImpl;
        }

        public MapperDAOImpl GetMapperDAOImpl()
        {
            return _mapperDAOImpl;
        }

        public FolderDAOImpl GetFolderDAOImpl()
        {
            return _folderDAOImpl;
        }

        public PackageDAOImpl GetPackageDAOImpl()
        {
            return _packageDAOImpl;
        }

        public EmailDAOImpl GetEmailDAOImpl()
        {
            return _emailDAOImpl;
        }

        public ProjectDAOImpl GetProjectDAOImpl()
        {
            return _projectDAOImpl;
        }
        
        /// <summary>
        /// Replaces only the project DAO, so project queries can go to another database while every
        /// other DAO keeps its original connection. References obtained earlier from
        /// GetProjectDAOImpl still point to the old object.
        /// </summary>
        public void ReloadProjectDAOImpl(string connectionString, DbProviderTypeEnum dbProviderTypeEnum)
        {
            this._projectDAOImpl = new ProjectDAOImpl(connectionString, dbProviderTypeEnum, false);
        }

        public ProjectCheckoutItemDAOImpl GetProjectCheckoutItemDAOImpl()
        {
            return _projectCheckoutItemDAOImpl;
        }

        public HistoryDAOImpl GetHistoryDAOImpl()
        {
            return _historyDAOImpl;
        }

        public AllDAOImpl GetAllDAOImpl()
        {
            return _allDAOImpl;
        }
    }
}
