#region Using

using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    /// <summary>
    /// Configuration of one map connector (stored as the content of its table row): its target
    /// ligations, actions and execution timers.
    /// </summary>
    [XmlRoot("MapConnector")]
    public class MapConnectorVO
    {
        [XmlArray("TargetLigations")]
        [XmlArrayItem("TargetLigation")]
        public List<TargetLigationVO> TargetLigations;

        [XmlArray("ActionProcesses")]
        [XmlArrayItem("ActionProcess")]
        public List<ActionProcessVO> ActionProcesses;

        [XmlArray("ExecutionTimers")]
        [XmlArrayItem("ExecutionTimer")]
        public List<ExecutionTimerVO> ExecutionTimers;

        public MapConnectorVO()
        {
            TargetLigations = new List<TargetLigationVO>();
            ActionProcesses = new List<ActionProcessVO>();
            ExecutionTimers = new List<ExecutionTimerVO>();
        }
    }
}
