/*
 * MQ input section: adds the MQCredential connection settings to the inherited backup data.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries
{
    public class MqSeriesInputVO : MqSeriesInputOutputVO
    {
        [XmlElement("MQCredential")]
        public MqSeriesUnitCredentialVO Credential;

        /// <summary>
        /// Not serialized, so it only holds a value set in memory.
        /// </summary>
        [XmlIgnore]
        public ProcessExecutionVO ProcessExecution;
    }
}
