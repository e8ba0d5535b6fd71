/*
 * Base shape for the database input and output settings: a connection block plus a mapper
 * identifier kept as a string.
 */
#region Using

using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child
{
    public class DataBaseInputOutputVO
    {
        [XmlElement("DataBaseConnection")]
        public DataBaseConnectionVO DataBaseConnection;
        [XmlElement("MapperGuid")]
        public string MapperGuid;
    }
}
