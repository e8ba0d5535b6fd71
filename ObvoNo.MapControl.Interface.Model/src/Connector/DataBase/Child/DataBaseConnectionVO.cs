/*
 * Holds a database provider choice and a connection string, each read by XmlSerializer from an
 * element of the same name.
 */
#region Using

using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child
{
    public class DataBaseConnectionVO
    {
        [XmlElement("ProviderName")]
        public DataBaseProviderEnum ProviderName;
        [XmlElement("ConnectionString")]
        public string ConnectionString;
    }
}
