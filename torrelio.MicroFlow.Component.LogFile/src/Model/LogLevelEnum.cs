/*
 * Log severities with upper-case XML names, so configuration text such as WARN deserializes to
 * Warn.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.LogFile.Model
{
    public enum LogLevelEnum
    {
        [XmlEnum("DEBUG")]
        Debug = 1,
        [XmlEnum("INFO")]
        Info = 2,
        [XmlEnum("WARN")]
        Warn = 3,
        [XmlEnum("ERROR")]
        Error = 4,
        [XmlEnum("FATAL")]
        Fatal = 5
    }
}
