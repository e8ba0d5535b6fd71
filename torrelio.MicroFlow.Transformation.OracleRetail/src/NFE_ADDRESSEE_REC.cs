/*
 * Maps the NFE_ADDRESSEE_REC element through XmlSerializer, with one string property per child
 * element of the same name. Nothing is parsed or checked, so each value, including codes with
 * leading zeros, comes back exactly as its element text. A missing element leaves its property
 * null, and a null property is skipped on write, so absent data stays absent after a round trip.
 */
using torrelio.MicroFlow.Transformation.OracleRetail.Enum;
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// XmlRoot names the element only when this class is the document root; as a child, the
    /// enclosing property's XmlElement name is used instead.
    /// </summary>
    [XmlRoot("NFE_ADDRESSEE_REC")]
    public class NFE_ADDRESSEE_REC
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

        [XmlElement("CPF")]
        public String CPF { get; set; }

        [XmlElement("INSCR_ESTADUAL")]
        public String INSCR_ESTADUAL { get; set; }

        [XmlElement("INSCR_MUNICIPAL")]
        public String INSCR_MUNICIPAL { get; set; }

        [XmlElement("COD_MUN")]
        public String COD_MUN { get; set; }

        [XmlElement("NUM")]
        public String NUM { get; set; }

        /// <summary>
        /// ESTADO here is plain text, unlike the enum in NFE_ISSUER_REC, so any value is accepted
        /// and none is defaulted.
        /// </summary>
        [XmlElement("ESTADO")]
        public String ESTADO { get; set; }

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

        [XmlElement("COMPLEMENTO")]
        public String COMPLEMENTO { get; set; }

    }
}
