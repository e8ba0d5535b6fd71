/*
 * Application-wide settings serialized as the GeneralConfiguration XML root: logger file path,
 * database provider, connection string, function assemblies path, project in use, backup
 * directory, license code and a list of named connection strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.Configuration
{
    [XmlRoot("GeneralConfiguration")]
    public class GeneralConfigurationVO
    {
        [XmlElement("ConfigurationLoggerFilePath")]
        public string ConfigurationLoggerFilePath;

        [XmlElement("DbProviderType")]
        public DbProviderTypeEnum DbProviderType;

        [XmlElement("ConnectionString")]
        public string ConnectionString;

        [XmlElement("FunctionAssembliesPath")]
        public string FunctionAssembliesPath;

        [XmlElement("ProjectInUseIdentifier")]
        public string ProjectInUseIdentifier;

        [XmlElement("DirectoryBackup")]
        public string DirectoryBackup;

        [XmlElement("LicenseCode")]
        public string LicenseCode;

        [XmlArray("ConnectionStringItens")]
        [XmlArrayItem("Item")]
        public List<GlobalConnectionStringVO> ConnectionStringItens;

        /// <summary>
        /// This field and the XmlIgnore fields below it exist only at runtime and are neither saved
        /// to nor loaded from the XML.
        /// </summary>
        [XmlIgnore]
        public int ProjectIdInUse;

        [XmlIgnore]
        public string PhysicalConfigurationData;

        [XmlIgnore]
        public string CurrentAssemblyLocation;

        /// <summary>
        /// XmlSerializer runs this constructor before filling in elements, so a file without
        /// ConfigurationLoggerFilePath keeps logger.xml. ProjectIdInUse starts at -1.
        /// </summary>
        public GeneralConfigurationVO()
        {
            ConfigurationLoggerFilePath = "logger.xml";
            PhysicalConfigurationData = "context.data";
            ProjectIdInUse = -1;

            ConnectionStringItens = new List<GlobalConnectionStringVO>();
        }
    }
}
