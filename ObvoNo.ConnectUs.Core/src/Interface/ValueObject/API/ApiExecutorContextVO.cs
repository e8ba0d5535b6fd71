namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.API
{
    using System;
    using System.Collections.Generic;
    using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
    using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// Holds the state one executor run works against. The collections start empty. ProjectId, the
    /// configuration, the project and the connection values stay at 0 or null until a caller fills
    /// them.
    /// </summary>
    public class ApiExecutorContextVO
    {
        /// <summary>
        /// Project identifier
        /// </summary>
        public long ProjectId;

        /// <summary>
        /// Configuration data (Connectus configuration) 
        /// </summary>
        public ConfigurationDataVO ConfigurationData;

        /// <summary>
        /// Project in execution
        /// </summary>
        public ProjectVO CurrentProject;

        /// <summary>
        /// All data types
        /// </summary>
        public DataTypeVO[] DataTypes;

        /// <summary>
        /// CurrentDbProviderType
        /// </summary>
        public DbProviderTypeEnum CurrentDbProviderType;

        /// <summary>
        /// CurrentConnectionString
        /// </summary>
        public String CurrentConnectionString;

        /// <summary>
        /// LayoutTables
        /// </summary>
        public List<LayoutTableVO> LayoutTables;

        /// <summary>
        /// MapperTables
        /// </summary>
        public List<MapperTableVO> MapperTables;

        /// <summary>
        /// LayoutBasic List with only basic and essential information. 
        /// This collection is used to reduce the memory footprint.
        /// </summary>
        public Dictionary<String, LayoutBasicVO> LayoutBasics;

        /// <summary>
        /// MapperBasic List with only basic and essential information. 
        /// This collection is used to reduce the memory footprint.
        /// </summary>
        public Dictionary<String, MapperBasicVO> MapperBasics;

        /// <summary>
        /// Collections start empty so consumers can enumerate or look up without null checks. The
        /// dictionaries use the default string comparer, so their keys are case-sensitive.
        /// </summary>
        public ApiExecutorContextVO()
        {
            LayoutBasics = new Dictionary<String, LayoutBasicVO>();
            MapperBasics = new Dictionary<String, MapperBasicVO>();
            DataTypes = new DataTypeVO[0];
            LayoutTables = new List<LayoutTableVO>();
            MapperTables = new List<MapperTableVO>();
        }
    }
}
