using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.HeartbeatComponent.Model
{
    /// <summary>
    /// Values start at 1, so a zero value matches no member. In the step XML each member is
    /// written as its number, as the component sample shows.
    /// </summary>
    public enum MessageType
    {
        [XmlEnum("1")]
        Counter = 1,
        [XmlEnum("2")]
        Low = 2,
        [XmlEnum("3")]
        Normal = 3,
        [XmlEnum("4")]
        High = 4,
        [XmlEnum("5")]
        Critical = 5
    }
}
