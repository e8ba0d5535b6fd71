/*
 * Maps a DBConnectorParams root that holds any number of name and value pairs.
 */
#region Using

using System.Collections.Generic;
using System.Xml.Serialization;
#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child
{
    [XmlRoot("DBConnectorParams")]
    public class DataBaseConnectorParamsVO
    {
        /// <summary>
        /// XmlElement on a list writes each item as a DBParam element directly under the root, with
        /// no wrapper element.
        /// </summary>
        [XmlElement("DBParam")]
        public List<DataBaseParamVO> DataBaseParams;
    }

    public class DataBaseParamVO
    {
        [XmlElement("Name")]
        public string Name;
        [XmlElement("Value")]
        public string Value;
    }
}
