/*
 * Holds the settings for importing a layout as public fields, which XmlSerializer maps to the
 * element names in the attributes; the content can come from a file path or be held directly as
 * text.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Layout.Parent
{
    public class ConfigurationImporterVO
    {
        [System.Xml.Serialization.XmlElement("Name")]
        public String Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public String Description;

        [System.Xml.Serialization.XmlElement("FilePath")]
        public String FilePath;

        [System.Xml.Serialization.XmlElement("DocumentContent")]
        public String DocumentContent;

        [System.Xml.Serialization.XmlElement("IsXmlDocument")]
        public bool IsXmlDocument;

        /// <summary>
        /// Serialized under the element name Delimiter rather than the field name, so XML must use
        /// Delimiter.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Delimiter")]
        public char Demiliter;

        [System.Xml.Serialization.XmlElement("InitializerLine")]
        public String InitializerLine;

        [System.Xml.Serialization.XmlElement("FinisherLine")]
        public String FinisherLine;
    }
}
