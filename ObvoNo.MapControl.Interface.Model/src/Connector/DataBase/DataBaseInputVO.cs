/*
 * Input-side database settings. The connection and mapper come from the shared base, and this adds
 * an optional second mapper, a directory source and the command text.
 */
#region Using

using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;
using ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase
{
    public class DataBaseInputVO : DataBaseInputOutputVO
    {
        [XmlElement("OptionalMapperGuid")]
        public string OptionalMapperGuid;
        [XmlElement("DirectoryData")]
        public DirectoryDataVO DirectoryData;
        
        [XmlElement("CommandText")]
        public string CommandText;
    }
}
