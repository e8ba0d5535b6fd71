using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    /// <summary>
    /// A timer loop of the connector: every Timer milliseconds (inside its Schedule, if any) it runs the
    /// transport actions named in TransportActionIds.
    /// </summary>
    public class ActionManager
    {
        public ActionManager()
        {
            TransportActionIds = new List<Guid?>();
            Timer = 10000;
        }

        [XmlAttribute("id")]
        public Guid Id { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("Active")]
        public bool Active { get; set; }

        [XmlElement("Timer")]
        public int Timer { get; set; }

        [XmlElement("Schedule")]
        public Schedule Schedule { get; set; }

        [XmlArray("TransportActionIds")]
        [XmlArrayItem("Id")]
        public List<Guid?> TransportActionIds { get; set; }

        [XmlIgnore]
        public List<object> FailuresList { get; set; }
    }

    /// <summary>
    /// Daily window (HH:mm) in which an action manager runs; StartTime after EndTime spans midnight.
    /// An empty bound is open; Days, when given, limits the window to those week days.
    /// </summary>
    public class Schedule
    {
        public Schedule()
        {
            Days = new List<DayOfWeek>();
        }

        [XmlElement("StartTime")]
        public string StartTime { get; set; }

        [XmlElement("EndTime")]
        public string EndTime { get; set; }

        [XmlElement("Day")]
        public List<DayOfWeek> Days { get; set; }

        public bool VerifyExecute(DateTime now)
        {
            if (Days.Count > 0 && !Days.Contains(now.DayOfWeek))
                return false;

            TimeSpan start = string.IsNullOrEmpty(StartTime) ? TimeSpan.Zero : TimeSpan.Parse(StartTime);
            TimeSpan end = string.IsNullOrEmpty(EndTime) ? TimeSpan.FromDays(1) : TimeSpan.Parse(EndTime);
            TimeSpan time = now.TimeOfDay;

            return start <= end ? time >= start && time <= end : time >= start || time <= end;
        }
    }
}
