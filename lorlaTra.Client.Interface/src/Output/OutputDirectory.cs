/*
 * Describes one output destination read from XML. It covers the target directory and credentials,
 * and content handling such as base64, decompression, namespace removal, encoding and line
 * padding. It also holds the optional transformation and schema validation, the routing rules in
 * ValidationDirectory and ValidationMappers, and the log trace settings. XmlSerializer runs the
 * parameterless constructor before reading, so the defaults set there remain whenever an element
 * is absent. Clone gives each copy a fresh Guid while sharing nested objects, and ToString shows
 * the Name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class OutputDirectory : ICloneable
    {
        public OutputDirectory()
        {
            // The defaults are empty strings rather than null for the credentials and
            // MapperTransformation, three attempts, Encoding "default" and SendUnprocessed true;
            // every other flag and padding width stays false or zero.
            Password = string.Empty;
            UserName = string.Empty;
            IsTransformation = false;
            MapperTransformation = string.Empty;
            NumberOfAttempts = 3;
            Encoding = "default";
            SendUnprocessed = true;
            MapperType = default(int);
            RemoveNameSpaces = false;
            IsBase64Content = false;
            LinePadLeft = 0;
            LinePadRight = 0;
            ForceEncode = false;
        }
        [XmlAttribute("id")]
        public Guid Guid { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("IsValidate")]
        public bool IsValidate { get; set; }

        [XmlElement("IsBase64Content")]
        public bool IsBase64Content { get; set; }

        [XmlElement("RegexValidate")]
        public string RegexValidate { get; set; }

        [XmlElement("Decompress")]
        public bool Decompress { get; set; }

        [XmlElement("TargetDirectory")]
        public string TargetDirectory { get; set; }

        [XmlElement("Password")]
        public string Password { get; set; }

        [XmlElement("UserName")]
        public string UserName { get; set; }

        [XmlElement("Domain")]
        public string Domain { get; set; }

        [XmlElement("IsTransformation")]
        public bool IsTransformation { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("MapperTransformation")]
        public string MapperTransformation { get; set; }

        [XmlElement("MapperException")]
        public MapperException MapperException { get; set; }

        [XmlElement("XSLTName")]
        public string XSLTName { get; set; }

        [XmlElement("RemoveNameSpaces")]
        public bool RemoveNameSpaces { get; set; }

        [XmlElement("NumberOfAttempts")]
        public int NumberOfAttempts { get; set; }

        [XmlElement("NamePattern")]
        public string NamePattern { get; set; }

        [XmlElement("AppendIfFileExists")]
        public bool AppendIfFileExists { get; set; }

        [XmlElement("Encoding")]
        public string Encoding { get; set; }

        [XmlElement("ForceEncode")]
        public bool ForceEncode { get; set; }

        [XmlElement("IsLogTrace")]
        public bool IsLogTrace { get; set; }

        [XmlElement("LogTraceIdentifier")]
        public string LogTraceIdentifier { get; set; }

        /// <summary>
        /// Serialized as a ValidatioDirectorys wrapper with one ValidationDirectory child per list
        /// item. The constructor does not create the list, so it is null when the wrapper element
        /// is absent.
        /// </summary>
        [XmlArray("ValidatioDirectorys")]
        [XmlArrayItem("ValidationDirectory")]
        public List<ValidationDirectoryVO> ValidationDirectory { get; set; }

        /// <summary>
        /// Written as a ValidationMappers element whose repeated ValidationMapper children fill its
        /// list.
        /// </summary>
        [XmlElement("ValidationMappers")]
        public ValidationMappers ValidationMappers { get; set; }

        [XmlElement("NameSchemaValidator")]
        public string NameSchemaValidator { get; set; }

        [XmlElement("LinePadLeft")]
        public int LinePadLeft { get; set; }

        [XmlElement("LinePadRight")]
        public int LinePadRight { get; set; }

        [XmlElement("SendUnprocessed")]
        public bool SendUnprocessed { get; set; }

        [XmlElement("DirectoryBackup")]
        public string DirectoryBackup { get; set; }

        [XmlElement("TransformationAssemblyName")]
        public string TransformationAssemblyName { get; set; }

        /// <summary>
        /// Propriedade utilizada para os transportes de arquivo saberem se deverão manter ou não o nome original do arquivo que está sendo capturado.
        /// </summary>
        [XmlElement("UseFullFileName")]
        public bool useFullFileName { get; set; }

        /// <summary>
        /// Esta função é utilizada para retorno da Connections para que o mesmo não setorne referência
        /// da classe anterior
        /// </summary>
        /// <returns>Nova instancia do objeto com outro GUID</returns>
        public object Clone()
        {
            // Shallow copy: ValidationDirectory, ValidationMappers and MapperException stay shared
            // with the original, so changing them through the clone also changes the source.
            OutputDirectory _this = (OutputDirectory)MemberwiseClone();

            _this.Guid = System.Guid.NewGuid();

            return _this;
        }

        public override string ToString()
        {
            // Returns Name as it is, which is null when no name attribute was read.
            return Name;
        }
    }
}
