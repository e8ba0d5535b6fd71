/*
 * Models an imported document as a tree for XmlSerializer. The GenericImport root lists its
 * GenericElement entries directly, and each element nests its children inside an Elements wrapper
 * with one Element tag per child. Both constructors create empty lists, so children can be added
 * at once without a null check.
 */
using System;
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    [System.Xml.Serialization.XmlRoot("GenericImport")]
    public class GenericImportVO
    {
        [System.Xml.Serialization.XmlElement("GenericElement")]
        public List<GenericElementVO> GenericElements;

        public GenericImportVO()
        {
            GenericElements = new List<GenericElementVO>();
        }
    }

    public class GenericElementVO
    {
        /// <summary>
        /// Unlike the root list, child elements sit inside an Elements wrapper tag.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Elements"), System.Xml.Serialization.XmlArrayItem("Element")]
        public List<GenericElementVO> Elements;

        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;
        [System.Xml.Serialization.XmlElement("Type")]
        public GenericElementTypeEnum Type;
        [System.Xml.Serialization.XmlElement("Value")]
        public string Value;

        [System.Xml.Serialization.XmlElement("XPathName")]
        public string XPathName;

        [System.Xml.Serialization.XmlElement("OccurrenceNumber")]
        public Int32 OccurrenceNumber;

        public GenericElementVO()
        {
            Elements = new List<GenericElementVO>();
            // XmlSerializer runs this constructor and then sets only the elements present in the
            // XML, so an element without OccurrenceNumber keeps 1 rather than 0.
            OccurrenceNumber = 1;
        }
    }
}
