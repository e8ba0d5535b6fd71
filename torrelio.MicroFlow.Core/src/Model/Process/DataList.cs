using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Lista de documentos devolvidos pelo metodo Return do WebService.
    /// </summary>
    public class DataList
    {
        public DataList()
        {
            DataInfo = new List<DataInfo>();
        }

        [XmlElement("DataInfo")]
        public List<DataInfo> DataInfo { get; set; }
    }

    public class DataInfo
    {
        public string Protocol { get; set; }

        public string Content { get; set; }
    }
}
