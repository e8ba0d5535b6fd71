using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// An ElementVO of type XPathLinkMapping that links an input XPath string to a target element
    /// guid, with options for truncating, removing whitespace and allowing empty values.
    /// TargetElementGuid is written under the XML name TargetLayoutGuid.
    /// </summary>
    public class XPathLinkMappingVO : ElementVO
    {
        [XmlElement("InputXPathValue")]
        public string InputXPathValue;

        [XmlElement("TargetLayoutGuid")]
        public string TargetElementGuid;

        [XmlElement("IsToTruncateValue")]
        public bool IsToTruncateValue;

        [XmlElement("RemoveWhiteSpaceType")]
        public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

        [XmlElement("AllowEmpty")]
        public bool AllowEmpty;

        public XPathLinkMappingVO() : base(ElementTypeEnum.XPathLinkMapping) { }
    }
}
