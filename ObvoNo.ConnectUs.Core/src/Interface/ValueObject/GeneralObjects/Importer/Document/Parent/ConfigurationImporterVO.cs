/*
 * Holds the settings for one document import as public fields, which XmlSerializer reads and
 * writes under the element names given in the attributes.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public class ConfigurationImporterVO
    {
        [System.Xml.Serialization.XmlElement("Name")]
        public String Name;

        [System.Xml.Serialization.XmlElement("FilePath")]
        public String FilePath;

        [System.Xml.Serialization.XmlElement("DocumentContent")]
        public String DocumentContent;

        [System.Xml.Serialization.XmlElement("LimitOfCaracters")]
        public long LimitOfCaracters;

        [System.Xml.Serialization.XmlElement("TypeDocument")]
        public TypeDocumentEnum TypeDocument;

        /// <summary>
        /// The field is written and read under the element name Delimiter, not under its own name,
        /// so XML files must use Delimiter.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Delimiter")]
        public char Demiliter;

        [System.Xml.Serialization.XmlElement("DefaultDataTypeGuid")]
        public String DefaultDataTypeGuid;
    }
}
