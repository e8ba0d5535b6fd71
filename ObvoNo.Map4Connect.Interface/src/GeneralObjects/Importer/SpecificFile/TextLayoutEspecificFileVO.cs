namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.SpecificFile
{
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// The text layout espefic file vo.
    /// </summary>
    public class TextLayoutEspecificFileVO
    {
        #region Public Fields

        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The Description.
        /// </summary>
        [XmlElement("Description")]
        public string Description;

        /// <summary>
        /// The FilePath.
        /// </summary>
        [XmlElement("FilePath")]
        public string FilePath;

        /// <summary>
        /// The DelimiterPositionalImporter.
        /// </summary>
        [XmlElement("DelimiterPositionalImporter")]
        public char DelimiterPositionalImporter;

        /// <summary>
        /// The LinesAreRequired.
        /// </summary>
        [XmlElement("LinesAreRequired")]
        public bool LinesAreRequired;

        /// <summary>
        /// The DelimiterOfInitialValue.
        /// </summary>
        [XmlElement("DelimiterInitialValue")]
        public char DelimiterOfInitialValue;

        /// <summary>
        /// The LayoutTypeToImport.
        /// </summary>
        [XmlElement("LayoutTypeToImport")]
        public LayoutTypeEnum LayoutTypeToImport;

        /// <summary>
        /// The TargetDelimitedDelimiter.
        /// </summary>
        [XmlElement("TargetDelimitedDelimiter")]
        public char TargetDelimitedDelimiter;

        /// <summary>
        /// The LineStarterCharacter.
        /// </summary>
        [XmlElement("StarterCharacter")]
        public string LineStarterCharacter;

        /// <summary>
        /// The InitializerLine.
        /// </summary>
        [XmlElement("InitializerLine")]
        public string InitializerLine;

        /// <summary>
        /// The FinisherLine.
        /// </summary>
        [XmlElement("FinisherLine")]
        public string FinisherLine;

        /// <summary>
        /// The DefaultDataTypeGuid.
        /// </summary>
        [XmlElement("DefaultDataTypeGuid")]
        public string DefaultDataTypeGuid;

        /// <summary>
        /// The LimitOfCaracters
        /// </summary>
        [XmlElement("LimitOfCaracters")]
        public long LimitOfCaracters;

        #endregion
    }
}
