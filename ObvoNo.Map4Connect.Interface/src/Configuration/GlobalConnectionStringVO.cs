/*
 * One named connection string, stored as an item of GeneralConfigurationVO.ConnectionStringItens.
 */
using System.Xml.Serialization;

namespace ObvoNo.Map4Connect.Interface.ValueObject.Configuration
{

    public class GlobalConnectionStringVO
    {
        [XmlElement("Name")]
        public string Name;

        [XmlElement("ConnectionString")]
        public string ConnectionString;
    }
}
