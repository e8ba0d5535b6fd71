namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The generic container.
    /// </summary>
    [XmlRoot("GenericImport")]
    public class GenericImportVO
    {
        #region Public Fields

        /// <summary>
        /// The elements.
        /// </summary>
        [XmlElement("GenericElement")]
        public List<GenericElementVO> GenericElements;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericImportVO"/> class.
        /// </summary>
        public GenericImportVO()
        {
            // Starts empty, so an import with no GenericElement entries deserializes to an empty
            // list instead of null.
            this.GenericElements = new List<GenericElementVO>();
        }

        #endregion
    }

    /// <summary>
    /// The generic element vo.
    /// </summary>
    public class GenericElementVO
    {
        /// <summary>
        /// The Elements.
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public List<GenericElementVO> Elements;

        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The Type.
        /// </summary>
        [XmlElement("Type")]
        public GenericElementTypeEnum Type;

        /// <summary>
        /// The Value.
        /// </summary>
        [XmlElement("Value")]
        public string Value;

        /// <summary>
        /// The XPathName.
        /// </summary>
        [XmlElement("XPathName")]
        public string XPathName;

        /// <summary>
        /// The OccurrenceNumber.
        /// </summary>
        [XmlElement("OccurrenceNumber")]
        public int OccurrenceNumber;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericElementVO"/> class.
        /// </summary>
        public GenericElementVO()
        {
            // Children start as an empty list, so recursive walks can iterate over them without
            // null checks.
            this.Elements = new List<GenericElementVO>();

            // The occurrence count defaults to 1, not 0, so an element read without
            // OccurrenceNumber counts as appearing once.
            this.OccurrenceNumber = 1;
        }

        #endregion
    }
}
