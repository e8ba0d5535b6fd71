using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.SQLite.Model
{
    /// <summary>
    /// Step configuration read from ComponentData XML; CommandType accepts DATASET or SCALAR, and
    /// empty means DATASET.
    /// </summary>
    public class SQLiteVO
    {
        /// <summary>
        /// Database connection authentication
        /// </summary>
        [XmlElement]
        public string ConnectionString;

        /// <summary>
        /// Query to be executed
        /// </summary>
        [XmlElement]
        public string Query;

        /// <summary>
        /// String of command to execute, could be DATASET or SCALAR
        /// </summary>
        [XmlElement]
        public string CommandType;
    }
}
