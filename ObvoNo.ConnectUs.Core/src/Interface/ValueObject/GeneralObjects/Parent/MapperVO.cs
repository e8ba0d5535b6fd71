/*
 * A mapper that joins an input layout to a target layout through LinkMappings and a list of rules.
 * Only the layout guids are serialized. The layouts themselves are XmlIgnore and have to be
 * attached after loading, and until then InputElements and TargetElements return empty arrays.
 * DataCopy copies the link mappings, both layouts and every rule by calling each part's own
 * DataCopy.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Rule.Parent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class MapperVO
    {
        [System.Xml.Serialization.XmlElement("MapperGuid")]
        public String MapperGuid;

        [System.Xml.Serialization.XmlElement("Name")]
        public String Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public String Description;

        [System.Xml.Serialization.XmlElement("InputLayoutGuid")]
        public string InputLayoutGuid;

        [System.Xml.Serialization.XmlElement("TargetLayoutGuid")]
        public string TargetLayoutGuid;

        [System.Xml.Serialization.XmlElement("LinkMappings")]
        public LinkMappingVO LinkMappings;

        [System.Xml.Serialization.XmlArray("Rules"), System.Xml.Serialization.XmlArrayItem("Rule")]
        public List<RuleVO> Rules;

        [System.Xml.Serialization.XmlIgnore]
        public LayoutVO InputLayout;

        [System.Xml.Serialization.XmlIgnore]
        public LayoutVO TargetLayout;

        [System.Xml.Serialization.XmlElement("IsNotExecuteTargetParser")]
        public bool IsNotExecuteTargetParser;

        public MapperVO()
        {
            LinkMappings = new LinkMappingVO();
            Rules = new List<RuleVO>();
        }

        [System.Xml.Serialization.XmlIgnore]
        public ElementVO[] InputElements => InputLayout?.Elements ?? new ElementVO[] { };
        [System.Xml.Serialization.XmlIgnore]
        public ElementVO[] TargetElements => TargetLayout?.Elements ?? new ElementVO[] { };

        public MapperVO DataCopy()
        {
            // MemberwiseClone first copies all fields, including strings, guids and
            // IsNotExecuteTargetParser. The reference fields below are then replaced with their
            // own copies, and any that are null stay null.
            MapperVO cloneObj = (MapperVO)this.MemberwiseClone();

            cloneObj.LinkMappings = cloneObj.LinkMappings?.DataCopy();
            cloneObj.InputLayout = cloneObj.InputLayout?.DataCopy();
            cloneObj.TargetLayout = cloneObj.TargetLayout?.DataCopy();
            // Each rule's DataCopy result is cast back to RuleVO; the cast throws
            // InvalidCastException if a rule returns another type.
            cloneObj.Rules = cloneObj.Rules?.Select(x => (RuleVO)x.DataCopy()).ToList();

            return cloneObj;
        }
    }
}
