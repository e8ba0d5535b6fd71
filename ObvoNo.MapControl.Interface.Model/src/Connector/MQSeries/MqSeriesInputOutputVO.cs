/*
 * Base for the MQ input and output sections, giving both a BackupInformation element with backup
 * path and credentials.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries
{
    public class MqSeriesInputOutputVO
    {
        [XmlElement("BackupInformation")]
        public MqSeriesBackupDataVO BackupData;
    }
}
