/*
 * Root MqSeriesData pairs an MQ input section with an output section.
 */
using System;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries
{
    [XmlRoot("MqSeriesData")]
    public class MqSeriesDataVO
    {
        [XmlElement("MQSeriesInput")]
        public MqSeriesInputVO MqSeriesInput;

        [XmlElement("MQSeriesOutput")]
        public MqSeriesOutputVO MqSeriesOutput;

        /// <summary>
        /// Not serialized; after deserialization it holds Guid.Empty until code sets it.
        /// </summary>
        [XmlIgnore]
        public Guid ActionProcessGuid;
    }
}
