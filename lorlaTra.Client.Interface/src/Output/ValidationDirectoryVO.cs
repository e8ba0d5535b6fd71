/*
 * Holds the routing rules for one validation directory, each mapped to XML elements. There are
 * content checks by position, line or XPath, file name split or substring rules, and a static
 * folder option.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Output
{
    public class ValidationDirectoryVO
    {
        [XmlElement("ValidationContent")]
        public ValidationContent ValidationContent { get; set; }

        [XmlElement("ValidationFilename")]
        public ValidationFilename ValidationFilename { get; set; }

        [XmlElement("StaticFolder")]
        public StaticFolder StaticFolder { get; set; }

        [XmlElement("NamePattern")]
        public string NamePattern { get; set; }
    }

    public class ValidationContent
    {
        public ValidationContent()
        {
            // This stays true when the ConcatXpathValue element is absent, because XmlSerializer
            // runs this constructor before reading.
            ConcatXpathValue = true;
        }
        /// <summary>
        /// Positions here are read as strings, unlike the int positions on MapperInfo and
        /// ValidationMapperVO, so any numeric use needs parsing.
        /// </summary>
        [XmlElement("InitialPosition")]
        public string InitialPosition { get; set; }

        [XmlElement("Length")]
        public string Length { get; set; }

        [XmlElement("LineNumber")]
        public string LineNumber { get; set; }

        [XmlElement("ContainsValue")]
        public string ContainsValue { get; set; }

        [XmlElement("DirectoryTarget")]
        public string DirectoryTarget { get; set; }

        [XmlElement("XPathValue")]
        public string XPathValue { get; set; }

        [XmlElement("DelimiterXPathJoin")]
        public string DelimiterXPathJoin { get; set; }

        [XmlElement("IsRootFolder")]
        public bool IsRootFolder { get; set; }

        [XmlElement("ConcatXpathValue")]
        public bool ConcatXpathValue { get; set; }
    }

    /// <summary>
    /// There is no constructor, so every flag is false, every number zero and every string null
    /// until XML supplies them.
    /// </summary>
    public class ValidationFilename
    {
        [XmlElement("SplitName")]
        public bool SplitName { get; set; }

        [XmlElement("SplitDelimiter")]
        public string SplitDelimiter { get; set; }

        [XmlElement("SplitPosition")]
        public int SplitPosition { get; set; }

        [XmlElement("SubstringName")]
        public bool SubstringName { get; set; }

        [XmlElement("SubstringInitial")]
        public int SubstringInitial { get; set; }

        [XmlElement("SubstringLength")]
        public int SubstringLength { get; set; }

        [XmlElement("StringFormat")]
        public string StringFormat { get; set; }
    }

    public class StaticFolder
    {
        /// <summary>
        /// Both flags start false, matching the language defaults, so an absent element means the
        /// folder is neither static nor root.
        /// </summary>
        public StaticFolder()
        {
            IsStaticFolder = false;
            IsRootFolder = false;
        }

        [XmlElement("IsStaticFolder")]
        public bool IsStaticFolder { get; set; }

        [XmlElement("IsRootFolder")]
        public bool IsRootFolder { get; set; }

        [XmlElement("Folder")]
        public string Folder { get; set; }

    }
}
