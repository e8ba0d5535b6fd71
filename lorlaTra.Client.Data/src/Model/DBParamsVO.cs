/*
 * Holds a list of database parameters that XmlSerializer maps to a DBParams element with repeated
 * DBParam children. An AbortExecution flag is kept out of the XML. Each DBParamVO carries a string
 * value and optional type data, given as a DbType name, a DbType enum or an Oracle type, along
 * with direction and size. ToString gives a one-line summary of all parameters.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace lorlaTra.Client.Data.Model
{
    [XmlRoot("DBParams")]
    public class DBParamsVO
    {
        public DBParamsVO()
        {
            this.DBParams = new List<DBParamVO>();
        }

        [XmlElement("DBParam")]
        public List<DBParamVO> DBParams { get; set; }

        [XmlIgnore]
        public bool AbortExecution { get; set; }

        public override string ToString()
        {
            // Joins each DBParamVO.ToString with ", ". For example, parameters a=1 and b=2 give
            // "Name: a - Value: 1, Name: b - Value: 2". An empty list gives an empty string, and a
            // null list throws.
            return string.Join(", ", DBParams.Select(x => x.ToString()));
        }
    }

    public class DBParamVO
    {
        public DBParamVO()
        {
            // The two- and three-argument constructors leave Direction null, while the
            // four-argument one takes it from the caller.
            Direction = ParameterDirection.InputOutput;
        }
        public DBParamVO(string name, string value)
        {
            Name = name;
            Value = value;
        }
        public DBParamVO(string name, string value, string dbtype)
        {
            Name = name;
            Value = value;
            DbType = dbtype;
        }
        public DBParamVO(string name, string value, OracleDbType oracledbtype , ParameterDirection direction)
        {
            Name = name;
            Value = value;
            OracleDbTypeEnum = oracledbtype;
            Direction = direction;
        }
        [XmlElement("Name")]
        public String Name { get; set; }
        [XmlElement("Value")]
        public String Value { get; set; }
        [XmlElement("DbType")]
        public String DbType { get; set; }
        /// <summary>
        /// Not serialized, so DbTypeEnum is null after loading. Only the DbType string travels
        /// through XML.
        /// </summary>
        [XmlIgnore]
        public DbType? DbTypeEnum { get; set; }
        [XmlElement("OracleDbType", IsNullable = true)]
        public OracleDbType? OracleDbTypeEnum { get; set; }
        [XmlElement("ParameterDirection")]
        public ParameterDirection? Direction { get; set; }
        [XmlElement("Size")]
        public int Size { get; set; }

        public override string ToString()
        {
            return string.Format("Name: {0} - Value: {1}", this.Name, this.Value);
        }
    }
}
