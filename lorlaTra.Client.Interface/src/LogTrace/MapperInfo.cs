/*
 * Describes one mapper used by log tracing, loaded by XmlSerializer. It says how to locate a
 * value, either by an XPath or by a line, start position and length. It also holds a validation
 * regex and distributor entries that pair a mapper id with a result value.
 */
using lorlaTra.Client.Interface.Model.Output;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.LogTrace
{
    public class MapperInfo : ICloneable
    {
        public MapperInfo()
        {
            IsLayoutParser = false;
            MapperType = default(int);
        }
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("MapperId")]
        public string MapperId { get; set; }

        [XmlElement("MapperType")]
        public int MapperType { get; set; }

        [XmlElement("XPath")]
        public string XPath { get; set; }

        [XmlElement("IsLayoutParser")]
        public bool IsLayoutParser { get; set; }

        [XmlElement("RegexValidate")]
        public string RegexValidate { get; set; }

        /// <summary>
        /// The XML "Type" element is read into this int. The Type property below is XmlIgnore and
        /// only casts the int to ValidationTypeEnum, so any stored number passes through unchecked.
        /// </summary>
        [XmlElement("Type")]
        public int _type { get; set; } 
        
        [XmlElement("InitialPosition")]
        public int InitialPosition { get; set; }

        [XmlElement("Length")]
        public int Length { get; set; }

        [XmlElement("LineNumber")]
        public int LineNumber { get; set; }

        [XmlArray("MapperDistributors")]
        [XmlArrayItem("MapperDistributor")]
        public List<MapperDistributorIdVO> MapperDistributors { get; set; }

        [XmlIgnore]
        public ValidationTypeEnum Type
        {
            get { return (ValidationTypeEnum)_type; }
            set { _type = Convert.ToInt32(value); }
        }

        public object Clone()
        {
            // Shallow copy: the MapperDistributors list is shared with the original.
            return (MapperInfo)MemberwiseClone();
        }
    }

    public class MapperDistributorIdVO
    {
        [XmlElement("MapperId")]
        public string MapperId { get; set; }

        [XmlElement("ValueToResult")]
        public string ValueToResult { get; set; }
    }
}
