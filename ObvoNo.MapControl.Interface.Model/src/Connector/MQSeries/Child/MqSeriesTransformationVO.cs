/*
 * Holds MQ mapping settings: a mapper GUID written as MapperId, and whether to run the mapping,
 * written as IsExecuteMapping.
 */
using System.Xml.Serialization;

namespace ObvoNo.MapControl.Interface.Model.Connector.MQSeries.Child
{
    public class MqSeriesTransformationVO
    {
        /// <summary>
        /// Left out of the XML, so it only carries a value set in memory.
        /// </summary>
        [XmlIgnore]
        public string ServerName;

        [XmlElement("MapperId")]
        public string MapperGuid;

        private bool _isToExecuteTransformation;
        [XmlElement("IsExecuteMapping")]
        public bool IsToExecuteTransformation
        {
            get { return _isToExecuteTransformation; }
            set { _isToExecuteTransformation = value; }
        }
    }
}
