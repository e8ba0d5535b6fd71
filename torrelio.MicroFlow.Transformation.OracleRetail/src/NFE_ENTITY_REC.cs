using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// Third party of an import (acquirer or ordering party).
    /// </summary>
    [XmlRoot("NFE_ENTITY_REC")]
    public class NFE_ENTITY_REC
    {
        [XmlElement("CNPJ")]
        public String CNPJ { get; set; }
        [XmlElement("IBG_ESTADO")]
        public String IBG_ESTADO { get; set; }
    }
}
