/*
 * Describes a backup target for MQ data: a directory path string and directory credentials.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child
{
    public class MqSeriesBackupDataVO
    {
        [XmlElement("BackupDirectoryPath")]
        public string BackupDirectoryPath;

        [XmlElement("Credentials")]
        public DirectoryCredentialVO DirectoryCredential;

        /// <summary>
        /// The credential starts as a new object, so code using a freshly built instance can read
        /// it without a null check.
        /// </summary>
        public MqSeriesBackupDataVO()
        {
            DirectoryCredential = new DirectoryCredentialVO();
        }
    }
}
