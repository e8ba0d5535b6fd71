namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    using System.Xml.Serialization;

    /// <summary>
    /// The configuration importer vo.
    /// </summary>
    public class ConfigurationImporterVO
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
        /// The DocumentContent.
        /// </summary>
        [XmlElement("DocumentContent")]
        public string DocumentContent;

        /// <summary>
        /// The LimitOfCaracters.
        /// </summary>
        [XmlElement("LimitOfCaracters")]
        public long LimitOfCaracters;

        /// <summary>
        /// The TypeDocument.
        /// </summary>
        [XmlElement("TypeDocument")]
        public TypeDocumentEnum TypeDocument;

        /// <summary>
        /// The DeclarationXmlType.
        /// </summary>
        [XmlElement("DeclarationXmlType")]
        public ValueObject.GeneralObjects.Child.Xml.Layout.DeclarationXmlTypeEnum DeclarationXmlType;

        /// <summary>
        /// The IgnoreAttributesNamespace.
        /// </summary>
        [XmlElement("IgnoreAttributesNamespaces")]
        public ValueObject.GeneralObjects.Child.Xml.Layout.IgnoreAttributesNamespacesEnum IgnoreAttributesNamespaces;

        /// <summary>
        /// The Delimiter.
        /// </summary>
        [XmlElement("Delimiter")]
        public char Demiliter;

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
        /// The LinesAreRequired.
        /// </summary>
        [XmlElement("LinesAreRequired")]
        public bool LinesAreRequired;

        /// <summary>
        /// The AllElementsAreRequerid.
        /// </summary>
        [XmlElement("AllElementsAreRequerid")]
        public bool AllElementsAreRequerid;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationImporterVO"/> class.
        /// </summary>
        public ConfigurationImporterVO()
        {
            // By default an XML declaration is not required and no attribute namespaces are
            // ignored. XmlSerializer keeps these values when the elements are absent from the
            // input.
            this.DeclarationXmlType = ValueObject.GeneralObjects.Child.Xml.Layout.DeclarationXmlTypeEnum.NotRequired;
            this.IgnoreAttributesNamespaces = ValueObject.GeneralObjects.Child.Xml.Layout.IgnoreAttributesNamespacesEnum.None;
        }

        #endregion
    }
}
