/*
 * Settings for importing one specific text file as a layout, serialized by XmlSerializer, together
 * with two constant data-type identifier strings.
 */
using System;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.SpecificFile
{
    public class TextLayoutEspecificFileVO
    {
        [System.Xml.Serialization.XmlElement("Name")]
        public String Name;

        [System.Xml.Serialization.XmlElement("FilePath")]
        public String FilePath;
        [System.Xml.Serialization.XmlElement("LayoutTypeToImport")]
        public LayoutTypeEnum LayoutTypeToImport;
        [System.Xml.Serialization.XmlElement("TargetDelimitedDelimiter")]
        public char TargetDelimitedDelimiter;
        [System.Xml.Serialization.XmlElement("InitializerLine")]
        public String InitializerLine;
        [System.Xml.Serialization.XmlElement("FinisherLine")]
        public String FinisherLine;

        /// <summary>
        /// Being const, these values are not instance data and are never written by XmlSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public const string DefaultStrDataTypeGuid = "DAT_ea51dfb4-e8db-4f52-813e-0eec16a06653";

        [System.Xml.Serialization.XmlIgnore]
        public const string DefaultIntDataTypeGuid = "DAT_85db385f-8519-452a-8710-3a34ed747fee";
    }
}
