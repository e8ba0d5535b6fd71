namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Schema.Parent
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// The xml generic element vo.
    /// </summary>
    public class XmlSchemaImportElementVO
    {
        #region Public Fields

        /// <summary>
        /// The Guid.
        /// </summary>
        public string Guid;

        /// <summary>
        /// The Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The ElementTypeEnum.
        /// </summary>
        public ElementTypeEnum ElementTypeEnum;

        /// <summary>
        /// The Description.
        /// </summary>
        public string Description;

        /// <summary>
        /// The IsRequerid.
        /// </summary>
        public bool IsRequerid;

        /// <summary>
        /// The MinimumOcurrence.
        /// </summary>
        public int MinimumOcurrence;

        /// <summary>
        /// The MaximumOcurrence.
        /// </summary>
        public int MaximumOcurrence;

        /// <summary>
        /// The XPath.
        /// </summary>
        public string XPath;

        /// <summary>
        /// The ElementType.
        /// </summary>
        public XmlTypeCode ElementType;

        /// <summary>
        /// The ElementTypeName.
        /// </summary>
        public string ElementTypeName;

        /// <summary>
        /// The Elements.
        /// </summary>
        public List<XmlSchemaImportElementVO> Elements;

        /// <summary>
        /// The XmlSchemaElement.
        /// </summary>
        public XmlSchemaElement XmlSchemaElement;

        /// <summary>
        /// The TagXmlSchemaElement.
        /// </summary>
        public XmlSchemaElement TagXmlSchemaElement;

        /// <summary>
        /// The OwnerTag.
        /// </summary>
        public string OwnerTag;

        /// <summary>
        /// The XmlSchemaChoice.
        /// </summary>
        public XmlSchemaChoice XmlSchemaChoice;

        /// <summary>
        /// The XmlSchemaSequence.
        /// </summary>
        public XmlSchemaSequence XmlSchemaSequence;

        /// <summary>
        /// The SchemaTypeName.
        /// </summary>
        public string SchemaTypeName;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSchemaImportElementVO"/> class.
        /// </summary>
        public XmlSchemaImportElementVO()
        {
            // The element kind starts as None, not as the enum's zero value, so an element that is
            // never classified can be recognized.
            this.ElementTypeEnum = ElementTypeEnum.None;
            // Child elements start as an empty list, so walking the schema tree needs no null
            // check.
            this.Elements = new List<XmlSchemaImportElementVO>();
        }

        #endregion
    }
}
