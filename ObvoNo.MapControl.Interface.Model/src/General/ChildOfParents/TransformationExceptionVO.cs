/*
 * Settings for handling transformation exceptions: a file name pattern, a mapper identifier, a
 * folder, and an XPath layout parser. The parser lists element paths and attribute name and value
 * specifications. Each attribute entry pairs a root tag with an attribute name, and both are
 * written as XML attributes rather than elements.
 */
#region Using

using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.Base;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.ChildOfParents
{
    public class TransformationExceptionVO
    {
        [XmlElement("FileNamePatternException")]
        public string FileNamePatternException;

        /// <summary>
        /// Serialized as MapperTransformationException, not under the field name.
        /// </summary>
        [XmlElement("MapperTransformationException")]
        public string MapperGuidException;

        [XmlElement("FolderTransformException")]
        public string FolderTransformException;

        [XmlElement("XPathLayoutParser")]
        public XPathLayoutParserVO XPathLayoutParser;
    }

    public class XPathLayoutParserVO
    {
        [XmlArray("XPathElements")]
        [XmlArrayItem("XPathElement")]
        public List<string> XPathElements;

        /// <summary>
        /// The element names keep the spellings Atributte and Attributte; changing them changes the
        /// XML format and stops existing files from reading into these lists.
        /// </summary>
        [XmlArrayItem("XPathAtributteName")]
        [XmlArray("XPathAtributteNames")]
        public List<XPathAttributteVO> XPathAtributteNames;

        [XmlArrayItem("XPathAttributteValue")]
        [XmlArray("XPathAttributteValues")]
        public List<XPathAttributteVO> XPathAttributteValues;

        public XPathLayoutParserVO()
        {
            this.XPathElements = new List<string>();
            this.XPathAtributteNames = new List<XPathAttributteVO>();
            this.XPathAttributteValues = new List<XPathAttributteVO>();
        }
    }

    public class XPathAttributteVO
    {
        [XmlAttribute("XPathRootTag")]
        public string XPathRootTag;

        [XmlAttribute("Attribute")]
        public string Attribute;
    }
}
