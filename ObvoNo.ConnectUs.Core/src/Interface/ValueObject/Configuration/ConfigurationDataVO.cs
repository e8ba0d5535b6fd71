/*
 * Holds a configuration read from encrypted XML and keeps a static cache of such configurations
 * keyed by path. Deserialize decrypts and parses the text, then resolves setting tokens in SmartDb
 * layout connection strings. Get and Insert read and write the cache. Merging a new configuration
 * into a cached one takes two calls with the same key and object. GetChangedMapConnectors
 * renumbers the new projects to match the cached ones and fills the updated and removed lists.
 * Change then copies each updated connector with its project's items into the cached object and
 * drops the removed connectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Email;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Helper.Connection;
using System.IO;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Helper.General;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration
{
    /// <summary>
    /// Classe responsável por armazenar os dados de configuração, como conexão, tabelas de layout, usuários, etc
    /// </summary>
    [XmlRoot("ConfigurationData")]
    public class ConfigurationDataVO
    {
        #region Constructors

        /// <summary>
        /// Every list starts empty so a new instance can be filled without null checks;
        /// XmlSerializer also calls this constructor when it deserializes.
        /// </summary>
        public ConfigurationDataVO()
        {
            DataTypes = new List<DataTypeVO>();
            Folders = new List<FolderVO>();
            LayoutTables = new List<LayoutTableVO>();
            MapperTables = new List<MapperTableVO>();
            Packages = new List<PackageVO>();
            Users = new List<UserVO>();
            EmailTables = new List<EmailTableVO>();
            Projects = new List<ProjectVO>();
            MapControlTables = new List<MapControlTableVO>();
            MapConnectorTables = new List<MapConnectorTableVO>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Tipo de configuração. Determina o acesso a Banco de Dados.
        /// </summary>
        [XmlElement("ConfigurationDataType")]
        public ConfigurationDataTypeEnum ConfigurationDataType;

        /// <summary>
        /// String de conexão com o banco de dados, que pode ser o Repository, caso o tipo de Data Layer seja <see cref="ConfigurationDataTypeEnum.File"/>,
        /// ou o Legado, caso o tipo de Data Layer seja <see cref="ConfigurationDataTypeEnum.BDConnection"/>
        /// </summary>
        [XmlAttribute("Connection")]
        public string ConnectionString;        

        /// <summary>
        /// Lista de projetos deste arquivo de configuração.
        /// </summary>
        [XmlElement("Projects")]
        public List<ProjectVO> Projects;

        /// <summary>
        /// Lista de tabelas de layout deste arquivo de configuração.
        /// </summary>
        [XmlArray("Layouts")]
        [XmlArrayItem("Layout")]
        public List<LayoutTableVO> LayoutTables;

        /// <summary>
        /// Lista de tabelas de mapa deste arquivo de configuração.
        /// </summary>
        [XmlArray("Mappers")]
        [XmlArrayItem("Mapper")]
        public List<MapperTableVO> MapperTables;

        /// <summary>
        /// Lista de tipos de dados deste arquivo de configuração.
        /// </summary>
        [XmlArray("DataTypes")]
        [XmlArrayItem("DataType")]
        public List<DataTypeVO> DataTypes;

        /// <summary>
        /// Lista de pastas deste arquivo de configuração.
        /// </summary>
        [XmlArray("Folders")]
        [XmlArrayItem("Folder")]
        public List<FolderVO> Folders;

        /// <summary>
        /// Lista de pacotes deste arquivo de configuração.
        /// </summary>
        [XmlArray("Packages")]
        [XmlArrayItem("Package")]
        public List<PackageVO> Packages;

        /// <summary>
        /// Lista de usuários deste arquivo de configuração.
        /// </summary>
        [XmlArray("Users")]
        [XmlArrayItem("User")]
        public List<UserVO> Users;

        /// <summary>
        /// Lista de e-mails deste arquivo de configuração.
        /// </summary>
        [XmlElement("Emails")]
        public List<EmailTableVO> EmailTables;

        /// <summary>
        /// Lista de Mapeadores.
        /// </summary>
        [XmlElement("MapControls")]
        public List<MapControlTableVO> MapControlTables;

        /// <summary>
        /// Lista de conectores associados aos Mapeadores
        /// </summary>
        [XmlElement("MapConnectors")]
        public List<MapConnectorTableVO> MapConnectorTables;

        #endregion

        #region Public Methods

        public static ConfigurationDataVO Deserialize(string content)
        {
            // The stored text is decrypted first, and the XML parse below works on the result.
            content = UtilHelper.DecryptValue(content);

            ConfigurationDataVO config = null;
            try
            {
                config = SerializerHelper.Instance.XmlDeserialize<ConfigurationDataVO>(content);
            }
            catch (Exception ex)
            {
                // A parse failure is logged with the full message and stack trace, then rethrown
                // unchanged so callers still get the original exception.
                EventLogger.DefaultInstance.Error("Falha ao desserializar o arquivo de configuração." + ex.GetMessageComplete() + Environment.NewLine + ex.StackTrace);
                throw;
            }
            // Only SmartDbInput and SmartDbOutput layouts are touched, since their connection
            // strings can hold tokens that are swapped for application settings.
            for (int i = 0; i < config.LayoutTables.Count; i++)
            {
                LayoutTableVO layout = config.LayoutTables[i];
                if ((layout.LayoutType == LayoutTypeEnum.SmartDbInput) || (layout.LayoutType == LayoutTypeEnum.SmartDbOutput))
                {
                    SmartDbLayoutVO smartDbLayout = layout.Element as SmartDbLayoutVO;
                    foreach (string appConfigurationKey in smartDbLayout.ConnectionString.GetAppConfigurationKeys())
                    {
                        // For each token, GetAppConfigurationKey gives the text to replace and
                        // ReadAppSetting gives its value. When the setting is missing, the text is
                        // replaced by itself and the string stays the same.
                        string str2 = appConfigurationKey.GetAppConfigurationKey();
                        string newValue = appConfigurationKey.ReadAppSetting();
                        if (newValue == null) newValue = str2;
                        smartDbLayout.ConnectionString = smartDbLayout.ConnectionString.Replace(str2, newValue);
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// Cache of loaded configurations keyed by path, compared ordinally (case-sensitive). Every
        /// caller of the static methods below shares it.
        /// </summary>
        static Dictionary<string, ConfigurationDataVO> _dictionary = new Dictionary<string, ConfigurationDataVO>();

        public static ConfigurationDataVO Get(string path, bool fromApi = false)
        {
            string key = _dictionary.Keys.FirstOrDefault(x => x.Equals(path, StringComparison.Ordinal));
            // A cached entry comes back as the same instance unless fromApi is true, which forces
            // the file to be read again.
            if ((!fromApi) && (!String.IsNullOrEmpty(key))) return _dictionary[key];

            string content = File.ReadAllText(path);
            ConfigurationDataVO newItem = ConfigurationDataVO.Deserialize(content);

            // A new path is added, while a forced reload overwrites the existing entry.
            if (String.IsNullOrEmpty(key))
                _dictionary.Add(path, newItem);
            else
            {
                _dictionary[key] = null;
                _dictionary[key] = newItem;
            }

            return newItem;
        }

        /// <summary>
        /// Stores conf under path, replacing any earlier entry, and returns conf.
        /// </summary>
        public static ConfigurationDataVO Insert(string path, ConfigurationDataVO conf)
        {
            string key = _dictionary.Keys.FirstOrDefault(x => x.Equals(path, StringComparison.Ordinal));
            if (!String.IsNullOrEmpty(key))
            {
                _dictionary[key] = conf;
                return _dictionary[key];
            }
            _dictionary.Add(path, conf);
            return conf;
        }

        /// <summary>
        /// For each source item, the first target item matching condition is updated through
        /// update(source, existing). When nothing matches and the source item satisfies the
        /// condition against itself, it is appended to the target.
        /// </summary>
        private static void CopyValues<T>(List<T> source, List<T> target, Func<T, T, bool> condition, Action<T, T> update)
        {
            foreach (var item in source)
            {
                var exist = target.FirstOrDefault(x => condition(item, x));
                if (exist == null)
                {
                    // Example: with a folder condition scoped to project 2, a new folder of
                    // project 2 with no match is appended. A new folder of project 3 is neither
                    // matched nor added, because it fails the condition against itself.
                    if (condition(item, item))
                        target.Add(item);
                }
                else
                    update(item, exist);
            }
            // Target items that pass the condition against themselves but have no match in source
            // are then dropped. With a project-scoped condition this removes only that project's
            // stale items. The data type condition has no project part, so any data type missing
            // from source is removed.
            target.RemoveAll(t => condition(t, t) && !source.Any(x => condition(x, t)));
        }

        /// <summary>
        /// Copies one changed connector from the new configuration into the cached one: its
        /// project, the connector itself, all data types, and the folders, layouts, map controls,
        /// mappers and packages of the connector's project.
        /// </summary>
        private static void UpdateMapConnector(ConfigurationDataVO newConfig, ConfigurationDataVO oldConfig,
            MapConnectorTableVO source, MapConnectorTableVO target)
        {
            var sourceProject = oldConfig.Projects.FirstOrDefault(x => x.Id == source.ProjectId);
            var newProject = newConfig.Projects.FirstOrDefault(x => x.Id == source.ProjectId);

            // A project the cached configuration lacks is added as the new object, and a known one
            // takes the new values through ProjectVO.CopyValues.
            if (sourceProject == null)
                oldConfig.Projects.Add(newProject);
            else
                ProjectVO.CopyValues(newProject, sourceProject);

            // target is the cached connector the caller found, or null when the connector is new.
            if (target == null)
                oldConfig.MapConnectorTables.Add(source);
            else
                MapConnectorTableVO.CopyValues(source, target);

            CopyValues(newConfig.DataTypes, oldConfig.DataTypes, (s, t) => s.DataTypeGuid == t.DataTypeGuid, DataTypeVO.CopyValues);
            // From here on the conditions also test t.ProjectId against the connector's project.
            // Items of other projects are therefore neither added, updated nor removed.
            CopyValues(newConfig.Folders, oldConfig.Folders, (s, t) => (s.FolderGuid == t.FolderGuid) && (t.ProjectId == source.ProjectId), FolderVO.CopyValues);
            CopyValues(newConfig.LayoutTables, oldConfig.LayoutTables, (s, t) => (s.LayoutGuid == t.LayoutGuid) && (t.ProjectId == source.ProjectId), LayoutTableVO.CopyValues);
            CopyValues(newConfig.MapControlTables, oldConfig.MapControlTables, (s, t) => (s.MapControlGuid == t.MapControlGuid) && (t.ProjectId == source.ProjectId), MapControlTableVO.CopyValues);
            CopyValues(newConfig.MapperTables, oldConfig.MapperTables, (s, t) => (s.MapperGuid == t.MapperGuid) && (t.ProjectId == source.ProjectId), MapperTableVO.CopyValues);
            CopyValues(newConfig.Packages, oldConfig.Packages, (s, t) => (s.PackageGuid == t.PackageGuid) && (t.ProjectId == source.ProjectId), PackageVO.CopyValues);
        }

        /// <summary>
        /// Renumbers source's projects so that one whose IdentifierGuid exists in target takes
        /// target's Id, then moves source's child items along. Example: target {A:1, B:2}, source
        /// {B:1, C:2}. B becomes 2, and C's id 2 is taken, so C becomes max+1 = 3. Children of 1
        /// and 2 then move to 2 and 3.
        /// </summary>
        private static void SetProjectIdentifiers(ConfigurationDataVO source, ConfigurationDataVO target)
        {
            Dictionary<string, int> identifiers = new Dictionary<string, int>();
            foreach (var item in target.Projects)
            {
                identifiers.Add(item.IdentifierGuid, item.Id);
            }
            foreach (var item in source.Projects)
            {
                if (!identifiers.ContainsKey(item.IdentifierGuid))
                {
                    // A project new to target keeps its own Id if no mapped project uses it, and
                    // otherwise takes one more than the largest id mapped so far. A repeated
                    // IdentifierGuid in source fails the check above and shares the first one's
                    // id.
                    if (!identifiers.Values.Contains(item.Id))
                        identifiers.Add(item.IdentifierGuid, item.Id);
                    else
                        identifiers.Add(item.IdentifierGuid, identifiers.Values.Max() + 1);
                }
            }

            // Children are renumbered from a map of the original project ids, so each child is
            // moved once even when ids are swapped or chained.
            Dictionary<long, int> projectIds = new Dictionary<long, int>();
            foreach (var project in source.Projects)
            {
                int newProjectId = identifiers[project.IdentifierGuid];
                // Only changed ids go into projectIds, and source's project objects are renumbered
                // in place.
                if (project.Id != newProjectId)
                {
                    projectIds[project.Id] = newProjectId;
                    project.Id = newProjectId;
                }
            }
            SetProjectIds(source.MapConnectorTables, projectIds);
            SetProjectIds(source.Folders, projectIds);
            SetProjectIds(source.LayoutTables, projectIds);
            SetProjectIds(source.MapControlTables, projectIds);
            SetProjectIds(source.MapperTables, projectIds);
            SetProjectIds(source.Packages, projectIds);
        }

        /// <summary>
        /// Moves every item whose ProjectId is a key of projectIds to the id it maps to. Items of
        /// other projects are left alone.
        /// </summary>
        private static void SetProjectIds<T>(IList<T> source, Dictionary<long, int> projectIds)
            where T : ObjectWithProjectVO
        {
            for (int i = 0; i < source.Count; i++)
            {
                int newProject;
                // Items with no ProjectId are never moved.
                if (source[i].ProjectId.HasValue && projectIds.TryGetValue(source[i].ProjectId.Value, out newProject))
                    source[i].ProjectId = newProject;
            }
        }

        /// <summary>
        /// Merges newConfiguration into the cached configuration for key and returns the cached
        /// instance, changed in place. An unknown key just stores newConfiguration and ignores both
        /// lists.
        /// </summary>
        public static ConfigurationDataVO Change(string key, ConfigurationDataVO newConfiguration, 
            List<MapConnectorTableVO> updated, List<MapConnectorTableVO> removed)
        {
            string k = _dictionary.Keys.FirstOrDefault(x => x.Equals(key, StringComparison.Ordinal));
            if (String.IsNullOrEmpty(k))
            {
                _dictionary.Add(key, newConfiguration);
                return newConfiguration;
            }

            var oldConfig = _dictionary[k];

            // Renumbering first makes the new connectors' ProjectId values comparable with the
            // cached ones and with the items in updated.
            SetProjectIdentifiers(newConfiguration, oldConfig);

            foreach (var newItem in newConfiguration.MapConnectorTables)
            {
                // Only connectors listed in updated, matched by project and guid, are merged. Each
                // merge resyncs that connector's whole project.
                if (updated.Any(x => (x.ProjectId == newItem.ProjectId) && (x.MapConnectorGuid == newItem.MapConnectorGuid)))
                {
                    var oldItem = oldConfig.MapConnectorTables
                        .FirstOrDefault(x => 
                            (x.MapConnectorGuid == newItem.MapConnectorGuid) &&
                            (x.ProjectId == newItem.ProjectId));
                    UpdateMapConnector(newConfiguration, oldConfig, newItem, oldItem);
                }
            }
            for (int i = 0; i < removed.Count; i++)
            {
                // Removal runs after the merge. List.Remove finds items by Equals, and the items
                // GetChangedMapConnectors puts in removed come from this cached list.
                oldConfig.MapConnectorTables.Remove(removed[i]);
            }
            return oldConfig;
        }

        /// <summary>
        /// Compares newConfiguration with the cached one for key and appends to updated and
        /// removed. It leaves the cache as it is but renumbers newConfiguration's projects in
        /// place. An unknown key marks every new connector as updated.
        /// </summary>
        public static void GetChangedMapConnectors(string key, ConfigurationDataVO newConfiguration, List<MapConnectorTableVO> updated, List<MapConnectorTableVO> removed)
        {
            string k = _dictionary.Keys.FirstOrDefault(x => x.Equals(key, StringComparison.Ordinal));
            if (String.IsNullOrEmpty(k))
            {
                updated.AddRange(newConfiguration.MapConnectorTables);
                return;
            }

            var oldConfig = _dictionary[k];

            SetProjectIdentifiers(newConfiguration, oldConfig);

            foreach (var newItem in newConfiguration.MapConnectorTables)
            {
                var oldItem = oldConfig.MapConnectorTables
                    .FirstOrDefault(x =>
                        (x.MapConnectorGuid == newItem.MapConnectorGuid) &&
                        (x.ProjectId == newItem.ProjectId));
                // A connector counts as changed when the cache has none with its guid and project,
                // or when its LastUpdateDate differs.
                if ((oldItem == null) || (newItem.LastUpdateDate != oldItem.LastUpdateDate))
                {
                    updated.Add(newItem);
                }
            }
            // Once one connector of a project is changed, every other connector of that project is
            // marked as well. For example, X and Y in project 2 with only X's date changed both
            // end up in updated.
            foreach (var newItem in newConfiguration.MapConnectorTables)
            {
                if (!updated.Contains(newItem) && updated.Any(x => x.ProjectId == newItem.ProjectId))
                {
                    updated.Add(newItem);
                }
            }

            // Cached connectors with no new counterpart by guid and project are reported as
            // removed.
            foreach (var item in oldConfig.MapConnectorTables)
            {
                if (!newConfiguration.MapConnectorTables.Any(x => 
                    (x.MapConnectorGuid == item.MapConnectorGuid) &&
                    (x.ProjectId == item.ProjectId)))
                {
                    removed.Add(item);
                }
            }
        }
        #endregion
    }
}
