/*
 * XML configuration holding the log level chosen for the log component.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.LogFile.Model
{
    [XmlRoot]
    public class LogFileVO
    {
        [XmlElement]
        public LogLevelEnum LogLevel;
    }
}
