#region Using

using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.Base;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;

#endregion

namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    /// <summary>
    /// A link target named by its Guid in ProcessExecutionVO.TargetLigationList; it says where the
    /// output goes next.
    /// </summary>
    public class TargetLigationVO : BaseVO
    {
        [XmlElement("Description")]
        public string Description;
        [XmlElement("ProcessExecution")]
        public ProcessExecutionVO ProcessExecution;
    }
}
