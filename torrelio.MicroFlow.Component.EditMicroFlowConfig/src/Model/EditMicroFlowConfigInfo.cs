/*
 * Data model that XmlSerializer fills from a component's configuration. Each info describes one
 * edit to the flow configuration, chosen by Action, along with the owner fields, XPath
 * expressions, new value and parameter overrides that the action reads. All string fields except
 * OwnerId and ScheduleTimer may contain {Name} placeholders, which are filled from bag parameters
 * before use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.EditMicroFlowConfig.Model
{
    public class EditMicroFlowConfigInfo
    {
        [XmlElement]
        public ActionTypeEnum Action;
        [XmlElement]
        public string OwnerId;
        [XmlElement]
        public string OwnerName;
        [XmlElement]
        public string OwnerNameToSearch;
        [XmlElement]
        public string XpathOwnerNameToSearch;
        [XmlElement]
        public string ScheduleTimer;
        [XmlElement]
        public string XpathToSearch;
        [XmlElement]
        public string NewValue;
        [XmlArray]
        public List<ConfigParameterInfo> ConfigParameterInfos = new List<ConfigParameterInfo>();
    }

    public class ConfigParameterInfo
    {
        [XmlElement]
        public string Name;
        [XmlElement]
        public string Value { get; set; }
    }

    /// <summary>
    /// The XML text of each member is the upper-case name given in XmlEnum, so INSERTOWNER in the
    /// data maps to InsertOwner.
    /// </summary>
    public enum ActionTypeEnum
    {
        [XmlEnum("INSERTOWNER")]
        InsertOwner = 1,
        [XmlEnum("UPDATEOWNER")]
        UpdateOwner = 2,
        [XmlEnum("DELETEOWNER")]
        DeleteOwner = 3,
        [XmlEnum("EDITVALUE")]
        EditValue = 4
    }
}
