/*
 * MQ output section: adds a mapping, a directory and the name of an MQ credentials XML file to the
 * inherited backup data, under element names that differ from the field names.
 */
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;
using ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries
{
    public class MqSeriesOutputVO : MqSeriesInputOutputVO
    {
        [XmlElement("Mapping")]
        public MqSeriesTransformationVO Transformation;

        [XmlElement("DirectoryInformation")]
        public DirectoryDataVO DirectoryData;

        [XmlElement("MQCredentialsXmlFileName")]
        public string MqCredentialsXmlFileName;
    }
}
