/*
 * An element that links an input XPath value to a target element, with options to truncate the
 * value, remove white space and allow empty values. It is created with the XPathLinkMapping
 * element type.
 */
using System;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class XPathLinkMappingVO : ElementVO
    {
        [System.Xml.Serialization.XmlElement("InputXPathValue")]
        public String InputXPathValue;

        /// <summary>
        /// Serialized under the element name TargetLayoutGuid rather than the field name, so XML
        /// must use TargetLayoutGuid.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TargetLayoutGuid")]
        public String TargetElementGuid;

        [System.Xml.Serialization.XmlElement("IsToTruncateValue")]
        public bool IsToTruncateValue;

        [System.Xml.Serialization.XmlElement("RemoveWhiteSpaceType")]
        public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

        /// <summary>
        /// Serialized as AllowEmpty; it stays false unless set or present in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AllowEmpty")]
        public Boolean AllowEmpty;

        public XPathLinkMappingVO()
            : base(ElementTypeEnum.XPathLinkMapping)
        {
        }
    }
}
