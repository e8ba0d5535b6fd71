/*
 * Maps the NFE_ISSUER_REC element through XmlSerializer, with one property per child element.
 * Every field except ESTADO is kept as raw text, so an absent element gives null and an empty one
 * gives an empty string. ESTADO is the only typed value, and reading and writing treat it
 * differently.
 */
using torrelio.MicroFlow.Transformation.OracleRetail.Enum;
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    [XmlRoot("NFE_ISSUER_REC")]
    public class NFE_ISSUER_REC
    {
        [XmlElement("COD_PFJ")]
        public String COD_PFJ { get; set; }
        [XmlElement("RAZAO_SOCIAL")]
        public String RAZAO_SOCIAL { get; set; }
        [XmlElement("ENDERECO")]
        public String ENDERECO { get; set; }
        [XmlElement("FANTASIA")]
        public String FANTASIA { get; set; }
        [XmlElement("BAIRRO")]
        public String BAIRRO { get; set; }
        [XmlElement("COD_PAIS")]
        public String COD_PAIS { get; set; }
        [XmlElement("CNPJ")]
        public String CNPJ { get; set; }
        [XmlElement("INSCR_ESTADUAL")]
        public String INSCR_ESTADUAL { get; set; }
        [XmlElement("INSCR_MUNICIPAL")]
        public String INSCR_MUNICIPAL { get; set; }
        [XmlElement("COD_MUN")]
        public String COD_MUN { get; set; }
        [XmlElement("COMPLEMENTO")]
        public String COMPLEMENTO { get; set; }
        [XmlElement("NUM")]
        public String NUM { get; set; }
        /// <summary>
        /// ESTADO is an enum, which is a value type. Its text must match one of UFEnum's serialized
        /// names or deserialization throws. A missing element leaves default(UFEnum), and the
        /// element is always written, even when it was never set.
        /// </summary>
        [XmlElement("ESTADO")]
        public UFEnum ESTADO { get; set; }
        [XmlElement("IBG_ESTADO")]
        public String IBG_ESTADO { get; set; }
        [XmlElement("CEP")]
        public String CEP { get; set; }
        [XmlElement("SUFRAMA")]
        public String SUFRAMA { get; set; }
        [XmlElement("CIDADE")]
        public String CIDADE { get; set; }
        [XmlElement("FONE")]
        public String FONE { get; set; }
        [XmlElement("EMAIL")]
        public String EMAIL { get; set; }
        [XmlElement("SISCOMEX_ID")]
        public String SISCOMEX_ID { get; set; }
        [XmlElement("COD_CNAE")]
        public String COD_CNAE { get; set; }
        [XmlElement("COD_REG_TRIB")]
        public String COD_REG_TRIB { get; set; }
        /// <summary>
        /// INSCR_ESTADUAL_ST exists in this record but not in NFE_ADDRESSEE_REC.
        /// </summary>
        [XmlElement("INSCR_ESTADUAL_ST")]
        public String INSCR_ESTADUAL_ST { get; set; }
        [XmlElement("CPF")]
        public String CPF { get; set; }
    }
}
