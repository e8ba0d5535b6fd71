/*
 * Serializable configuration for the SQL Server component: connection string, query text and
 * result mode.
 */
namespace torrelio.MicroFlow.Component.SQLServer.Model
{
    using System;
    using System.Xml.Serialization;

    [XmlRoot]
    public class SQLServerVO
    {
        [XmlElement]
        public String ConnectionString;
        [XmlElement]
        public String Query;
        [XmlElement]
        public String CommandType;
    }
}
