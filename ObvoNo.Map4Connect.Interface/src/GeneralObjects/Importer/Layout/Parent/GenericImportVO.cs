namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Layout.Parent
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The generic import vo.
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
    }

    /// <summary>
    /// The generic element vo.
    /// </summary>
    public class GenericElementVO
    {
        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The XPathName.
        /// </summary>
        [XmlElement("XPathName")]
        public string XPathName;

        /// <summary>
        /// The Value.
        /// </summary>
        [XmlElement("Value")]
        public string Value;

        /// <summary>
        /// The Type.
        /// </summary>
        [XmlElement("Type")]
        public GenericElementTypeEnum Type;

        /// <summary>
        /// The Elements.
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Element")]
        public List<GenericElementVO> Elements;
    }
}
