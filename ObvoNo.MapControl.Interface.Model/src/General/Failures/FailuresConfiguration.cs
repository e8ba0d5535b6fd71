/*
 * Failure settings read from XML as strings, so they must be parsed before use as numbers or
 * durations.
 */
#region Using

using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.Failures
{

    public class FailuresConfiguration
    {
        [XmlElement("AttemptsNumber")]
        public string AttemptsNumber;

        [XmlElement("TimeBetweenAttemps")]
        public string TimeBetweenAttemps;

        [XmlElement("TimeBetweenLogs")]
        public string TimeBetweenLogs;
    }
}
