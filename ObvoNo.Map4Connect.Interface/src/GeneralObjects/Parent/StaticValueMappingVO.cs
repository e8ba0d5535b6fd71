using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// An ElementVO of type StaticValueMapping that holds a fixed string and a target element guid,
    /// which is written under the XML name TargetLayoutGuid.
    /// </summary>
    public class StaticValueMappingVO : ElementVO
    {
        [XmlElement("StaticValue")]
        public string StaticValue;

        [XmlElement("TargetLayoutGuid")]
        public string TargetElementGuid;

        public StaticValueMappingVO() : base(ElementTypeEnum.StaticValueMapping) { }
    }
}
