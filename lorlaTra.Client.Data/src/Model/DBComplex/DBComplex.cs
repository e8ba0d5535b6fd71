/*
 * Describes a DBComplexCapture XML document as a tree of plain properties that XmlSerializer maps
 * to and from elements. PrmScripts holds a header, a delimiter, a key query, an output condition
 * and a list of Parameter entries. Each Parameter may carry DynamicProperties with table,
 * where-condition, top-select and column data. Apart from two constructors that start lists empty,
 * the classes hold no logic.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace lorlaTra.Client.Data.Model.DBComplex
{
    [XmlRoot("DBComplexCapture")]
    public class DBComplexCaptureVO
    {
        [XmlElement("PrmScripts")]
        public PrmScripts PrmScripts { get; set; }
    }

    public class PrmScripts
    {
        public PrmScripts()
        {
            // Starting the list empty lets code that builds a PrmScripts add entries without a
            // null check.
            this.Paramater = new List<Parameter>();
        }

        [XmlElement("ConditionOutput")]
        public ConditionOutput ConditionOutput { get; set; }
        [XmlElement("ParameterKey")]
        public ParameterKey ParameterKey { get; set; }
        [XmlElement("HeaderFile")]
        public string HeaderFile { get; set; }
        [XmlElement("Delimiter")]
        public string Delimiter { get; set; }
        /// <summary>
        /// Items go inside one ListParameters wrapper element as Paramater elements, so the XML
        /// must keep that spelling.
        /// </summary>
        [XmlArray("ListParameters")]
        [XmlArrayItem("Paramater")]
        public List<Parameter> Paramater { get; set; }
    }

    public class ConditionOutput
    {
        [XmlElement("QueryValue")]
        public string QueryValue { get; set; }
        [XmlElement("ValueSearch")]
        public string ValueSearch { get; set; }
        /// <summary>
        /// Operator is an int, so element text that is not a number makes deserialization fail.
        /// </summary>
        [XmlElement("Operator")]
        public int Operator { get; set; }
    }

    public class ParameterKey
    {
        [XmlElement("Query")]
        public string Query { get; set; }
        [XmlElement("Value")]
        public string Value { get; set; }
    }

    public class Parameter
    {
        [XmlElement("Guid")]
        public Guid Guid { get; set; }
        [XmlElement("GuidRoot")]
        public Guid? GuidRoot { get; set; }
        [XmlElement("Type")]
        public int Type { get; set; }
        [XmlElement("Query")]
        public string Query { get; set; }
        [XmlElement("HeaderLine")]
        public string HeaderLine { get; set; }
        [XmlElement("DynamicProperties")]
        public DynamicProperties DynamicProperties { get; set; }
        /// <summary>
        /// Unlike DynamicProperties.ColumnName, this list gets no constructor default, so it is
        /// null on an instance created with new.
        /// </summary>
        [XmlArray("ListColumns")]
        [XmlArrayItem("ColumnName")]
        public List<string> ColumnName { get; set; }
    }

    public class DynamicProperties
    {
        public DynamicProperties()
        {
            this.ColumnName = new List<string>();
        }

        [XmlElement("Table")]
        public string Table { get; set; }
        [XmlElement("WhereCondition")]
        public string WhereCondition { get; set; }
        [XmlElement("TopSelect")]
        public string TopSelect { get; set; }
        [XmlArray("ListColumns")]
        [XmlArrayItem("ColumnName")]
        public List<string> ColumnName { get; set; }
    }
}
