/*
 * Defines the validation mappers attached to an output; ValidationMappers is the container whose
 * list items serialize as repeated ValidationMapper elements. Each ValidationMapperVO locates a
 * value by line, position and length, or by XPath, directory or file name checks. It names the
 * transformation, schema and name pattern to apply, and can fan out through MapperDistributorVO
 * entries, each with its own ValueToResult. MapperException groups the exception name pattern,
 * transformation, folder and layout parser settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class ValidationMappers
    {
        public ValidationMappers()
        {
            // Starts with an empty list, so a container read from XML without ValidationMapper
            // children is empty, not null.
            ValidationMapper = new List<ValidationMapperVO>();
        }

        [XmlElement("ValidationMapper")]
        public List<ValidationMapperVO> ValidationMapper { get; set; }
    }

    public class ValidationMapperVO
    {
        public ValidationMapperVO()
        {
            MapperType = default(int);
            ReturnOriginalDocument = false;
        }

        /// <summary>
        /// XmlIgnore keeps this field out of the XML in both directions, so it is null after
        /// deserialization until code sets it.
        /// </summary>
        [XmlIgnore]
        public ConsultKeyMidas consultKeyMidas;

        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The XML Type element lands in this int. The Type property at the end only casts it, so
        /// any number passes as ValidationTypeEnum without a range check.
        /// </summary>
        [XmlElement("Type")]
        public int _type { get; set; }

        [XmlElement("InitialPosition")]
        public int InitialPosition { get; set; }

        [XmlElement("Length")]
        public int Length { get; set; }

        [XmlElement("LineNumber")]
        public int LineNumber { get; set; }

        /// <summary>
        /// Wrapped in a MapperDistributors element with one MapperDistributor child per item; it is
        /// null when the wrapper is absent.
        /// </summary>
        [XmlArray("MapperDistributors")]
        [XmlArrayItem("MapperDistributor")]
        public List<MapperDistributorVO> MapperDistributors { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("MapperTransformation")]
        public string MapperTransformation { get; set; }

        [XmlElement("TransformationAssemblyName")]
        public string TransformationAssemblyName { get; set; }

        [XmlElement("RegexValidate")]
        public string RegexValidate { get; set; }

        [XmlElement("NamePattern")]
        public string NamePattern { get; set; }

        [XmlElement("NameSchemaValidator")]
        public string NameSchemaValidator { get; set; }

        [XmlElement("RemoveWhiteSpaces")]
        public bool RemoveWhiteSpaces { get; set; }

        [XmlElement("MapperException")]
        public MapperException MapperException { get; set; }

        /// <summary>
        /// The backing field starts true, and XmlSerializer creates the object before reading, so a
        /// missing SendUnprocessed element leaves it true; only an explicit false turns it off.
        /// </summary>
        private bool _sendUnprocessed = true;
        [XmlElement("SendUnprocessed")]
        public bool SendUnprocessed
        {
            get
            {
                return _sendUnprocessed;
            }
            set
            {
                _sendUnprocessed = value;
            }
        }

        [XmlElement("XPathValidation")]
        public XPathValidation XPathValidation { get; set; }

        [XmlElement("DirectoryValidation")]
        public DirectoryValidation DirectoryValidation { get; set; }

        [XmlElement("FileNameValidation")]
        public FileNameValidation FileNameValidation { get; set; }

        /// <summary>
        /// Defaults to false from the constructor, so only an explicit true in the XML sets it.
        /// </summary>
        [XmlElement("ReturnOriginalDocument")]
        public bool ReturnOriginalDocument { get; set; }

        [XmlIgnore]
        public ValidationTypeEnum Type
        {
            get { return (ValidationTypeEnum)_type; }
            // Convert.ToInt32 on an enum yields its underlying number, so a value written to Type
            // reads back the same through _type.
            set { _type = Convert.ToInt32(value); }
        }
    }

    public class MapperDistributorVO
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("MapperTransformation")]
        public string MapperTransformation { get; set; }

        [XmlElement("TransformationAssemblyName")]
        public string TransformationAssemblyName { get; set; }

        [XmlElement("MapperException")]
        public MapperException MapperException { get; set; }

        [XmlElement("ValueToResult")]
        public string ValueToResult { get; set; }

        [XmlElement("NameSchemaValidator")]
        public string NameSchemaValidator { get; set; }

        [XmlElement("NamePattern")]
        public string NamePattern { get; set; }
    }

    public class MapperException
    {
        public MapperException()
        {
            MapperType = default(int);
        }
        [XmlElement("NamePatternException")]
        public string NamePatternException { get; set; }

        [XmlElement("XPathLayoutParser")]
        public XPathLayoutParser XPathLayoutParser { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("MapperTransformationException")]
        public string MapperTransformationException { get; set; }

        [XmlElement("FolderTransformException")]
        public string FolderTransformException { get; set; }
    }

    public class XPathLayoutParser
    {
        public XPathLayoutParser()
        {
            // All three lists start empty. Because they are marked XmlElement, their items appear
            // as repeated XPathElement, XPathAttributte and XPathAttributteValue children directly
            // under XPathLayoutParser, with no wrapper element.
            XPathElement = new List<XPathElement>();
            XPathAtributte = new List<XPathAttributte>();
            XPathAttributteValue = new List<XPathAttributteValue>();
        }

        [XmlElement("XPathElement")]
        public List<XPathElement> XPathElement { get; set; }

        [XmlElement("XPathAttributte")]
        public List<XPathAttributte> XPathAtributte { get; set; }

        [XmlElement("XPathAttributteValue")]
        public List<XPathAttributteValue> XPathAttributteValue { get; set; }
    }

    public class XPathElement
    {
        [XmlAttribute("TagName")]
        public string TagName { get; set; }
    }

    public class XPathAttributte
    {
        [XmlAttribute("TagName")]
        public string TagName { get; set; }

        [XmlAttribute("Attribute")]
        public string Attribute { get; set; }
    }

    public class XPathAttributteValue
    {
        [XmlAttribute("TagName")]
        public string TagName { get; set; }

        [XmlAttribute("Attribute")]
        public string Attribute { get; set; }
    }

    public class XPathValidation
    {
        [XmlElement("XPath")]
        public string XPath { get; set; }

        /// <summary>
        /// OperatorSearch is a plain int with no enum or range check here, so any number read from
        /// XML is kept as it is.
        /// </summary>
        [XmlElement("OperatorSearch")]
        public int OperatorSearch { get; set; }

        [XmlElement("ValueSearch")]
        public string ValueSearch { get; set; }
    }

    public class DirectoryValidation
    {
        /// <summary>
        /// ParentLevel has no range check and is zero when the element is absent.
        /// </summary>
        [XmlElement("ParentLevel")]
        public int ParentLevel { get; set; }

        [XmlElement("OperatorSearch")]
        public int OperatorSearch { get; set; }

        [XmlElement("ValueSearch")]
        public string ValueSearch { get; set; }
    }

    public class FileNameValidation
    {
        [XmlElement("OperatorSearch")]
        public int OperatorSearch { get; set; }

        [XmlElement("ValueSearch")]
        public string ValueSearch { get; set; }

    }

    /// <summary>
    /// A plain runtime holder with no XML attributes; as a field of ValidationMapperVO it is never
    /// serialized, because that field is XmlIgnore.
    /// </summary>
    public class ConsultKeyMidas
    {
        public string JobKey { get; set; }
        public string ChaveConsultaMidas { get; set; }
        public bool ConsultaSimplesNacional { get; set; }
        public bool IsToSaveOrUpdate { get; set; }
        public string OldJob { get; set; }
    }
}
