/*
 * Shared state for one API execution: the current project and its id, the loaded configuration
 * data, the database provider and connection string, plus data types, layout and mapper tables,
 * and string-keyed dictionaries of basic layout and mapper descriptions.
 */
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class ApiExecutorContextVO
    {
        /// <summary>
        /// Current Project
        /// </summary>
        public ProjectVO CurrentProject;

        /// <summary>
        /// DataTypes
        /// </summary>
        public List<DataTypeVO> DataTypes;

        public List<LayoutTableVO> LayoutTables;

        public List<MapperTableVO> MapperTables;

        public Dictionary<string, LayoutBasicVO> LayoutBasics;

        public Dictionary<string, MapperBasicVO> MapperBasics;

        public long ProjectId;

        /// <summary>
        /// Configuration data loaded
        /// </summary>
        public ConfigurationDataVO ConfigurationData;

        /// <summary>
        /// DbProvider in use
        /// </summary>
        public DbProviderTypeEnum CurrentDbProviderType;
        
        /// <summary>
        /// ConnectionString in use
        /// </summary>
        public string CurrentConnectionString;

        /// <summary>
        /// Creates every collection empty so callers can add to them at once. CurrentProject,
        /// ConfigurationData and CurrentConnectionString stay null, and ProjectId stays zero, until
        /// they are assigned.
        /// </summary>
        public ApiExecutorContextVO()
        {
            LayoutBasics = new Dictionary<string, LayoutBasicVO>();
            MapperBasics = new Dictionary<string, MapperBasicVO>();
            DataTypes = new List<DataTypeVO>();
            LayoutTables = new List<LayoutTableVO>();
            MapperTables = new List<MapperTableVO>();
        }
    }
}
