namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Layout.Parent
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
        /// The IsXmlDocument.
        /// </summary>
        [XmlElement("IsXmlDocument")]
        public bool IsXmlDocument;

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


        #endregion
    }
}
