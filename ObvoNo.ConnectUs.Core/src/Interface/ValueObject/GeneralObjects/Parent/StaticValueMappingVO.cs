/*
 * An element that maps a fixed value to a target element, created with the StaticValueMapping
 * element type.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class StaticValueMappingVO : ElementVO
    {
        [System.Xml.Serialization.XmlElement("StaticValue")]
        public String StaticValue;

        /// <summary>
        /// Serialized under the element name TargetLayoutGuid rather than the field name, so XML
        /// must use TargetLayoutGuid.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TargetLayoutGuid")]
        public String TargetElementGuid;

        public StaticValueMappingVO()
            : base(ElementTypeEnum.StaticValueMapping)
        {
        }
    }
}
