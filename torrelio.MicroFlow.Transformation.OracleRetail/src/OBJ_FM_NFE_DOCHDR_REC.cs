/*
 * Maps the invoice header XML element OBJ_FM_NFE_DOCHDR_REC onto an object for XmlSerializer.
 * Every scalar field is a string with an XmlElement name equal to the property name. The header
 * holds one nested record each for issuer, addressee, transporter, import, entity and payment,
 * plus a payment wrapper and two repeated lists. An element that is absent leaves its string or
 * record null, while the two lists start empty and stay empty. Any parsing of numbers or dates is
 * left to the code that reads the object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// Header of the invoice as sent by the fiscal module, with its parties, payment, item lines
    /// and referenced documents. Values stay text, as in the other records.
    /// </summary>
    [XmlRoot("OBJ_FM_NFE_DOCHDR_REC")]
    public class OBJ_FM_NFE_DOCHDR_REC
    {
        /// <summary>
        /// The XmlElement name, not the property name, is what ties each field to the XML, so
        /// renaming a property alone keeps the mapping, while editing the attribute changes which
        /// element is read.
        /// </summary>
        [XmlElement("ALEATORY_NUMBER")]
        public String ALEATORY_NUMBER { get; set; }
        [XmlElement("CEXPORTADOR")]
        public String CEXPORTADOR { get; set; }
        [XmlElement("COD_LST")]
        public String COD_LST { get; set; }
        [XmlElement("COD_MUN")]
        public String COD_MUN { get; set; }
        [XmlElement("COD_NATUREZA_OP")]
        public String COD_NATUREZA_OP { get; set; }
        [XmlElement("CPF")]
        public String CPF { get; set; }
        /// <summary>
        /// Both date fields are kept as the raw text from the XML; nothing here checks or converts
        /// the format.
        /// </summary>
        [XmlElement("DATA_EMISSAO")]
        public String DATA_EMISSAO { get; set; }
        [XmlElement("DATA_EMISSAO_TZ")]
        public String DATA_EMISSAO_TZ { get; set; }
        [XmlElement("EX_IPI")]
        public String EX_IPI { get; set; }
        [XmlElement("FIN_NFE")]
        public String FIN_NFE { get; set; }
        [XmlElement("HORA_ENT_SAI")]
        public String HORA_ENT_SAI { get; set; }
        [XmlElement("ID_DEST")]
        public String ID_DEST { get; set; }
        [XmlElement("IND_FINAL")]
        public String IND_FINAL { get; set; }
        [XmlElement("IND_FRT")]
        public String IND_FRT { get; set; }
        [XmlElement("IND_IE_DEST")]
        public String IND_IE_DEST { get; set; }
        [XmlElement("IND_PGTO")]
        public String IND_PGTO { get; set; }
        [XmlElement("IND_PRES")]
        public String IND_PRES { get; set; }
        [XmlElement("INF_AD_FISCO")]
        public String INF_AD_FISCO { get; set; }
        [XmlElement("NFE_DOC_TYPE")]
        public String NFE_DOC_TYPE { get; set; }
        /// <summary>
        /// Kept as text, so any leading zeros in the XML element survive a read and a write.
        /// </summary>
        [XmlElement("NUM_DOCFIS")]
        public String NUM_DOCFIS { get; set; }
        [XmlElement("PESO_BRT")]
        public String PESO_BRT { get; set; }
        [XmlElement("PESO_LIQ")]
        public String PESO_LIQ { get; set; }
        [XmlElement("PLACA_VEICULO")]
        public String PLACA_VEICULO { get; set; }
        [XmlElement("PRINTER_ID")]
        public String PRINTER_ID { get; set; }
        [XmlElement("PROC_EMISS_NFE")]
        public String PROC_EMISS_NFE { get; set; }
        [XmlElement("QTD_VOL")]
        public String QTD_VOL { get; set; }
        [XmlElement("SERIE_DOCFIS")]
        public String SERIE_DOCFIS { get; set; }
        [XmlElement("TIP_EMISS_NFE")]
        public String TIP_EMISS_NFE { get; set; }
        /// <summary>
        /// Values with decimals stay text, so the XML's decimal separator is never changed by the
        /// machine's culture on read or write.
        /// </summary>
        [XmlElement("TOTAL_VLR_IPI_DEVOL")]
        public String TOTAL_VLR_IPI_DEVOL { get; set; }
        [XmlElement("TP_INTERMEDIO")]
        public String TP_INTERMEDIO { get; set; }
        [XmlElement("TP_VIA_TRANSP")]
        public String TP_VIA_TRANSP { get; set; }
        [XmlElement("TXT")]
        public String TXT { get; set; }
        [XmlElement("UF_VEICULO")]
        public String UF_VEICULO { get; set; }
        [XmlElement("UTILIZATION_MODE")]
        public String UTILIZATION_MODE { get; set; }
        [XmlElement("VLABATNT")]
        public String VLABATNT { get; set; }
        [XmlElement("VLR_ALIQ_ISS")]
        public String VLR_ALIQ_ISS { get; set; }
        [XmlElement("VLR_BASE_ICMS")]
        public String VLR_BASE_ICMS { get; set; }
        [XmlElement("VLR_BASE_ICMS_ST")]
        public String VLR_BASE_ICMS_ST { get; set; }
        [XmlElement("VLR_BASE_ISS")]
        public String VLR_BASE_ISS { get; set; }
        [XmlElement("VLR_DESCONTO")]
        public String VLR_DESCONTO { get; set; }
        [XmlElement("VLR_FRETE")]
        public String VLR_FRETE { get; set; }
        [XmlElement("VLR_ICMS_DIFAL_UF_DESTINO")]
        public String VLR_ICMS_DIFAL_UF_DESTINO { get; set; }
        [XmlElement("VLR_ICMS_DIFAL_UF_REMETENTE")]
        public String VLR_ICMS_DIFAL_UF_REMETENTE { get; set; }
        [XmlElement("VLR_ICMS_FCP_UF_DESTINO")]
        public String VLR_ICMS_FCP_UF_DESTINO { get; set; }
        [XmlElement("VLR_OUTRAS")]
        public String VLR_OUTRAS { get; set; }
        /// <summary>
        /// An empty element reads as an empty string, while a missing element leaves the property
        /// null, and callers must handle both.
        /// </summary>
        [XmlElement("VLR_PRODUTO")]
        public String VLR_PRODUTO { get; set; }
        [XmlElement("VLR_SEGURO")]
        public String VLR_SEGURO { get; set; }
        [XmlElement("VLR_TOTAL_COFINS")]
        public String VLR_TOTAL_COFINS { get; set; }
        [XmlElement("VLR_TOTAL_ICMS")]
        public String VLR_TOTAL_ICMS { get; set; }
        [XmlElement("VLR_TOTAL_ICMS_ST")]
        public String VLR_TOTAL_ICMS_ST { get; set; }
        [XmlElement("VLR_TOTAL_II")]
        public String VLR_TOTAL_II { get; set; }
        [XmlElement("VLR_TOTAL_IPI")]
        public String VLR_TOTAL_IPI { get; set; }
        [XmlElement("VLR_TOTAL_ISS")]
        public String VLR_TOTAL_ISS { get; set; }
        [XmlElement("VLR_TOTAL_PIS")]
        public String VLR_TOTAL_PIS { get; set; }
        [XmlElement("VLR_TOT_FCP_ICMS")]
        public String VLR_TOT_FCP_ICMS { get; set; }
        [XmlElement("VLR_TOT_FCP_ST")]
        public String VLR_TOT_FCP_ST { get; set; }
        [XmlElement("VLR_TOT_FCP_ST_RETIDO")]
        public String VLR_TOT_FCP_ST_RETIDO { get; set; }
        [XmlElement("VLR_TOT_NOTA")]
        public String VLR_TOT_NOTA { get; set; }
        [XmlElement("VLR_TOT_TRIB_APROX")]
        public String VLR_TOT_TRIB_APROX { get; set; }
        /// <summary>
        /// Nested records are created only when their element is present; code walking the header
        /// must check each for null.
        /// </summary>
        [XmlElement("NFE_ISSUER_REC")]
        public NFE_ISSUER_REC NFE_ISSUER_REC { get; set; }
        [XmlElement("NFE_ADDRESSEE_REC")]
        public NFE_ADDRESSEE_REC NFE_ADDRESSEE_REC { get; set; }
        [XmlElement("NFE_TRANSPORTER_REC")]
        public NFE_TRANSPORTER_REC NFE_TRANSPORTER_REC { get; set; }
        [XmlElement("NFE_IMPORT_HDR_REC")]
        public NFE_IMPORT_HDR_REC NFE_IMPORT_HDR_REC { get; set; }
        [XmlElement("NFE_ENTITY_REC")]
        public NFE_ENTITY_REC NFE_ENTITY_REC { get; set; }
        /// <summary>
        /// Payment can come in two shapes, as this direct record or inside the NFE_DOCPAYMENT_TBL
        /// wrapper, and the two properties are filled independently of each other.
        /// </summary>
        [XmlElement("NFE_DOCPAYMENT_REC")]
        public NFE_DOCPAYMENT_REC NFE_DOCPAYMENT_REC { get; set; }
        /// <summary>
        /// Serialization writes the elements in declaration order, so moving a property changes the
        /// order of the output, with the two lists written last.
        /// </summary>
        [XmlElement("NFE_DOCPAYMENT_TBL")]
        public NFE_DOCPAYMENT_TBL NFE_DOCPAYMENT_TBL { get; set; }
        /// <summary>
        /// Item lines, read from the NFE_DETAIL_TBL wrapper.
        /// </summary>
        [XmlArray("NFE_DETAIL_TBL")]
        [XmlArrayItem("OBJ_FM_NFE_DOCDTL_REC", typeof(OBJ_FM_NFE_DOCDTL_REC))]
        public List<OBJ_FM_NFE_DOCDTL_REC> OBJ_FM_NFE_DOCDTL_REC { get; set; } = new List<OBJ_FM_NFE_DOCDTL_REC>();
        /// <summary>
        /// Referenced documents, read from the NFE_DOC_REFER_TBL wrapper.
        /// </summary>
        [XmlArray("NFE_DOC_REFER_TBL")]
        [XmlArrayItem("OBJ_FM_NFE_DOC_REFER_REC", typeof(OBJ_FM_NFE_DOC_REFER_REC))]
        public List<OBJ_FM_NFE_DOC_REFER_REC> OBJ_FM_NFE_DOC_REFER_REC { get; set; } = new List<OBJ_FM_NFE_DOC_REFER_REC>();
    }
}
