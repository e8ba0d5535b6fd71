namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The root element is GeneralConfiguration. Fields marked XmlIgnore are never written to or
    /// read from the XML; they hold runtime values only.
    /// </summary>
    [XmlRoot("GeneralConfiguration")]
    public class GeneralConfigurationVO
    {
        /// <summary>
        /// ConfigurationLogger path
        /// </summary>
        [XmlElement("ConfigurationLoggerFilePath")]
        public String ConfigurationLoggerFilePath;

        /// <summary>
        /// Specifies the type of Db Provider used
        /// </summary>
        [XmlElement("DbProviderType")]
        public DbProviderTypeEnum DbProviderType;

        /// <summary>
        /// Specifies the connection string used by configuration
        /// </summary>
        [XmlElement("ConnectionString")]
        public String ConnectionString;

        /// <summary>
        /// Specifies the directory of functions assemblies
        /// </summary>
        [XmlElement("FunctionAssembliesPath")]
        public String FunctionAssembliesPath;

        /// <summary>
        /// Project in use identifier Guid
        /// </summary>
        [XmlElement("ProjectInUseIdentifier")]
        public String ProjectInUseIdentifier;

        /// <summary>
        /// Directory backup 
        /// </summary>
        [XmlElement("DirectoryBackup")]
        public String DirectoryBackup;

        /// <summary>
        /// License Code to use ConnectUs in machine
        /// </summary>
        [XmlElement("LicenseCode")]
        public String LicenseCode;

        /// <summary>
        /// Named global connection strings
        /// </summary>
        [XmlArray("ConnectionStringItens"), XmlArrayItem("Item")]
        public List<GlobalConnectionStringVO> ConnectionStringItens;

        /// <summary>
        /// Project in use identifier
        /// </summary>
        [XmlIgnore]
        public int ProjectIdInUse;

        /// <summary>
        /// Where context and other configurations are store
        /// </summary>
        [XmlIgnore]
        public String PhysicalConfigurationData;

        /// <summary>
        /// Current assembly location
        /// </summary>
        [XmlIgnore]
        public String CurrentAssemblyLocation;

        /// <summary>
        /// XmlSerializer runs this constructor before it reads the elements. These defaults
        /// therefore remain whenever the XML leaves out an element.
        /// </summary>
        public GeneralConfigurationVO()
        {
            ConfigurationLoggerFilePath = "logger.xml";
            PhysicalConfigurationData = "context.data";
            // This field is XmlIgnore, so it is still -1 after deserialization until code assigns
            // it.
            ProjectIdInUse = -1;
            // If the XML has no ConnectionStringItens element, this yields an empty list rather
            // than null.
            ConnectionStringItens = new List<GlobalConnectionStringVO>();
        }
    }

    /// <summary>
    /// One Item entry of ConnectionStringItens, pairing a name with its connection string.
    /// </summary>
    public class GlobalConnectionStringVO
    {
        [XmlElement("Name")]
        public String Name;

        [XmlElement("ConnectionString")]
        public String ConnectionString;
    }
}
