/*
 * Maps an XML document with a GeneralConfiguration root onto a class of string properties, one per
 * named child element, so XmlSerializer can read the settings and write them back in the same
 * shape.
 */
using System.Xml.Serialization;

namespace UpdateLicenseMap4Connect.Model
{
    /// <summary>
    /// When the file is read, any child element not declared here is ignored, so it is absent when
    /// the object is written back.
    /// </summary>
    [XmlRoot(ElementName = "GeneralConfiguration")]
    public class GeneralConfiguration
    {
        [XmlElement(ElementName = "ConfigurationLoggerFilePath")]
        public string ConfigurationLoggerFilePath { get; set; }
        [XmlElement(ElementName = "DbProviderType")]
        public string DbProviderType { get; set; }
        [XmlElement(ElementName = "ConnectionString")]
        public string ConnectionString { get; set; }
        [XmlElement(ElementName = "FunctionAssembliesPath")]
        public string FunctionAssembliesPath { get; set; }
        [XmlElement(ElementName = "ProjectInUseIdentifier")]
        public string ProjectInUseIdentifier { get; set; }
        [XmlElement(ElementName = "DirectoryBackup")]
        public string DirectoryBackup { get; set; }
        /// <summary>
        /// Program replaces only this value and writes the others back as they were read.
        /// </summary>
        [XmlElement(ElementName = "LicenseCode")]
        public string LicenseCode { get; set; }
    }
}
