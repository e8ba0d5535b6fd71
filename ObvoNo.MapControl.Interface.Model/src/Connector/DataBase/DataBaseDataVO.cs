/*
 * Root of the database connector settings, pairing an input section with an output section.
 */
#region Using

using System;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase
{
    [XmlRoot("DataBaseData")]
    public class DataBaseDataVO
    {
        [XmlElement("DataBaseInput")]
        public DataBaseInputVO DataBaseInput;
        [XmlElement("DataBaseOutput")]
        public DataBaseOutputVO DataBaseOutput;
        /// <summary>
        /// Not part of the XML, so it holds Guid.Empty after deserialization until run-time code
        /// sets it.
        /// </summary>
        [XmlIgnore]
        public Guid ActionProcessGuid;
    }
}
