/*
 * A usage limit for one connector type. The serialized fields set a quantity and a timer interval,
 * and three XmlIgnore fields hold counting state at run time. The defaults leave it inactive and
 * not started, with a 1000 millisecond timer and a Seconds interval type.
 */
using System;
using ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class LimitConfigurationVO
    {
        [System.Xml.Serialization.XmlElement("ConnectorType")]
        public ConnectorTypeEnum ConnectorType;
        [System.Xml.Serialization.XmlElement("Activated")]
        public bool Activated;
        [System.Xml.Serialization.XmlElement("Quantity")]
        public long Quantity;
        [System.Xml.Serialization.XmlElement("TimerInMilliseconds")]
        public long TimerInMilliseconds;
        [System.Xml.Serialization.XmlElement("TimerType")]
        public TimerIntervalTypeEnum TimerIntervalType;

        /// <summary>
        /// These are not serialized, so a limit read from XML always starts with CurrentQuantity 0,
        /// InitialDate at its default and Started false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public long CurrentQuantity;
        [System.Xml.Serialization.XmlIgnore]
        public DateTime InitialDate;
        [System.Xml.Serialization.XmlIgnore]
        public bool Started;

        public LimitConfigurationVO()
        {
            this.TimerIntervalType = TimerIntervalTypeEnum.Seconds;
            this.ConnectorType = ConnectorTypeEnum.None;
            TimerInMilliseconds = 1000;
            Activated = false;
            Started = false;
        }
    }
}
