/*
 * A timer entry that adds an interval in milliseconds, an optional schedule and a list of action
 * process Guids to its inherited id and name. The constructor creates an empty id list, so a timer
 * with no ActionProcessesIds element has zero entries rather than null. The two identifier fields
 * are XmlIgnore and are only set at run time.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.Base;

#endregion

namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    public class ExecutionTimerVO : BaseVO
    {
        [XmlElement("Description")]
        public string Description;
        [XmlElement("TimerInMilliseconds")]
        public int TimerInMilliseconds;
        [XmlElement("ScheduleTimer")] 
        public ScheduleTimerVO ScheduleTimer;

        /// <summary>
        /// Written as an ActionProcessesIds wrapper that holds one Id element per Guid.
        /// </summary>
        [XmlArrayItem("Id")]
        [XmlArray("ActionProcessesIds")]
        public List<Guid> ActionProcessesIds;

        [XmlIgnore]
        public Guid MapConnectorIdentifier;

        [XmlIgnore]
        public string Map4ConnectProjectIdentifier;

        public ExecutionTimerVO()
        {
            ActionProcessesIds = new List<Guid>();
        }
    }

    public class ScheduleTimerVO
    {
        [XmlElement("SchedulerType")]
        public SchedulerTypeEnum SchedulerType;
        [XmlElement("TimeToExecute")]
        public string TimeToExecute;
        [XmlElement("Hour")]
        public int Hour;
        [XmlElement("Minute")]
        public int Minute;
    }
}
