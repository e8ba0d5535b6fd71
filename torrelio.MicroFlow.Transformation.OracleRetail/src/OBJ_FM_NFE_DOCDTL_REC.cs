/*
 * Maps one detail line, the OBJ_FM_NFE_DOCDTL_REC element, through XmlSerializer, with one
 * property per child element of the same name. Every member except one is a string, so each value
 * passes through exactly as written, with no parsing, rounding or culture conversion. The one
 * non-string member, NFE_DETAIL_PHARM_TBL, nests a table that holds a single
 * NB_OBJ_FM_NFE_DOCDTL_PHARM_REC. NFE_DETAIL_TBL holds these records as a list. Properties are
 * written in declaration order, so moving a property here moves its element in the output.
 */
using torrelio.MicroFlow.Transformation.OracleRetail.Enum;
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// The root name applies only when a record is serialized on its own; inside NFE_DETAIL_TBL,
    /// each item's name comes from XmlArrayItem, which uses the same text.
    /// </summary>
    [XmlRoot("OBJ_FM_NFE_DOCDTL_REC")]
    public class OBJ_FM_NFE_DOCDTL_REC
    {
        /// <summary>
        /// Kept as text, so a LINE_NUMBER element holding 02 stays "02" with its leading zero
        /// rather than becoming 2.
        /// </summary>
        [XmlElement("LINE_NUMBER")]
        public String LINE_NUMBER { get; set; }
        [XmlElement("COD_PRODUTO")]
        public String COD_PRODUTO { get; set; }
        [XmlElement("DESCRICAO")]
        public String DESCRICAO { get; set; }
        /// <summary>
        /// QUANTIDADE, PRECO_UNITARIO and VLR_TOTAL_ITEM are independent strings, and nothing here
        /// relates one to another. A line carrying "2", "5.00" and "9.99" round-trips with those
        /// three texts unchanged. A text such as "1.500" is never read as a number, so no culture
        /// setting can turn it into 1500 or 1.5.
        /// </summary>
        [XmlElement("QUANTIDADE")]
        public String QUANTIDADE { get; set; }
        [XmlElement("PRECO_UNITARIO")]
        public String PRECO_UNITARIO { get; set; }
        [XmlElement("VLR_TOTAL_ITEM")]
        public String VLR_TOTAL_ITEM { get; set; }
        /// <summary>
        /// Code fields such as COD_CFOP and COD_NCM keep any leading zeros or punctuation, since no
        /// numeric type sits between the XML and the property.
        /// </summary>
        [XmlElement("COD_CFOP")]
        public String COD_CFOP { get; set; }
        [XmlElement("COD_NCM")]
        public String COD_NCM { get; set; }
        [XmlElement("TP_ORIGEM_ITEM")]
        public String TP_ORIGEM_ITEM { get; set; }
        [XmlElement("COD_SIT_TRIB_EST")]
        public String COD_SIT_TRIB_EST { get; set; }
        /// <summary>
        /// The three COFINS elements are separate strings, and none of them is computed from the
        /// others.
        /// </summary>
        [XmlElement("VLR_BASE_COFINS")]
        public String VLR_BASE_COFINS { get; set; }
        [XmlElement("VLR_TOTAL_COFINS")]
        public String VLR_TOTAL_COFINS { get; set; }
        [XmlElement("VLR_ALIQ_COFINS")]
        public String VLR_ALIQ_COFINS { get; set; }
        [XmlElement("VLR_BASE_ICMS")]
        public String VLR_BASE_ICMS { get; set; }
        [XmlElement("VLR_TOTAL_ICMS")]
        public String VLR_TOTAL_ICMS { get; set; }
        [XmlElement("VLR_ALIQ_ICMS")]
        public String VLR_ALIQ_ICMS { get; set; }
        [XmlElement("VLR_ALIQ_FCP_ICMS")]
        public String VLR_ALIQ_FCP_ICMS { get; set; }
        [XmlElement("VLR_FCP_ICMS")]
        public String VLR_FCP_ICMS { get; set; }
        /// <summary>
        /// A missing element leaves its property null, and a null property writes no element, so a
        /// record read without CHAVE_ACESSO_NFE_REFER is also written back without it.
        /// </summary>
        [XmlElement("CHAVE_ACESSO_NFE_REFER")]
        public String CHAVE_ACESSO_NFE_REFER { get; set; }
        [XmlElement("VLR_FRETE")]
        public String VLR_FRETE { get; set; }
        [XmlElement("VLR_SEGURO")]
        public String VLR_SEGURO { get; set; }
        [XmlElement("VLR_OUTRAS")]
        public String VLR_OUTRAS { get; set; }
        /// <summary>
        /// An empty VLR_DESCONTO element reads as an empty string, not null, so it is written back
        /// as an empty element rather than dropped.
        /// </summary>
        [XmlElement("VLR_DESCONTO")]
        public String VLR_DESCONTO { get; set; }
        [XmlElement("VLR_BASE_ISS")]
        public String VLR_BASE_ISS { get; set; }
        [XmlElement("VLR_ALIQ_ISS")]
        public String VLR_ALIQ_ISS { get; set; }
        [XmlElement("VLR_TOTAL_ISS")]
        public String VLR_TOTAL_ISS { get; set; }
        [XmlElement("MOD_BC_ICMS")]
        public String MOD_BC_ICMS { get; set; }
        [XmlElement("MOD_BC_ICMS_ST")]
        public String MOD_BC_ICMS_ST { get; set; }
        [XmlElement("VLR_BASE_ICMS_ST")]
        public String VLR_BASE_ICMS_ST { get; set; }
        [XmlElement("PERC_MVA")]
        public String PERC_MVA { get; set; }
        [XmlElement("VLR_ALIQ_ICMS_ST")]
        public String VLR_ALIQ_ICMS_ST { get; set; }
        [XmlElement("VLR_TOTAL_ICMS_ST")]
        public String VLR_TOTAL_ICMS_ST { get; set; }
        [XmlElement("VLR_BASE_REDU_ICMS_ST")]
        public String VLR_BASE_REDU_ICMS_ST { get; set; }
        [XmlElement("VLR_TOTAL_REDU_ICMS_ST")]
        public String VLR_TOTAL_REDU_ICMS_ST { get; set; }
        [XmlElement("VLR_BASE_REDU_ICMS")]
        public String VLR_BASE_REDU_ICMS { get; set; }
        /// <summary>
        /// IND_TOT is text, so "1" and "01" stay two distinct values here.
        /// </summary>
        [XmlElement("IND_TOT")]
        public String IND_TOT { get; set; }
        [XmlElement("COD_EAN")]
        public String COD_EAN { get; set; }
        [XmlElement("EX_IPI")]
        public String EX_IPI { get; set; }
        [XmlElement("NUM_PEDIDO")]
        public String NUM_PEDIDO { get; set; }
        [XmlElement("COD_MEDIDA")]
        public String COD_MEDIDA { get; set; }
        [XmlElement("CST_PIS")]
        public String CST_PIS { get; set; }
        [XmlElement("VLR_BASE_PIS")]
        public String VLR_BASE_PIS { get; set; }
        [XmlElement("VLR_ALIQ_PIS")]
        public String VLR_ALIQ_PIS { get; set; }
        [XmlElement("VLR_TOTAL_PIS")]
        public String VLR_TOTAL_PIS { get; set; }
        [XmlElement("CST_COFINS")]
        public String CST_COFINS { get; set; }
        [XmlElement("VLR_TOTAL_PIS_SERV")]
        public String VLR_TOTAL_PIS_SERV { get; set; }
        [XmlElement("VLR_TOTAL_COFINS_SERV")]
        public String VLR_TOTAL_COFINS_SERV { get; set; }
        [XmlElement("CHAVE_RURAL_PROD_REFER")]
        public String CHAVE_RURAL_PROD_REFER { get; set; }
        [XmlElement("IBG_ESTADO_REFER")]
        public String IBG_ESTADO_REFER { get; set; }
        /// <summary>
        /// DATA_EMISSAO_REFER is not parsed, so its text keeps whatever layout the sender used, and
        /// no time zone or culture is applied.
        /// </summary>
        [XmlElement("DATA_EMISSAO_REFER")]
        public String DATA_EMISSAO_REFER { get; set; }
        [XmlElement("CNPJ_REFER")]
        public String CNPJ_REFER { get; set; }
        [XmlElement("CPF_REFER")]
        public String CPF_REFER { get; set; }
        [XmlElement("INSCR_ESTADUAL_REFER")]
        public String INSCR_ESTADUAL_REFER { get; set; }
        [XmlElement("NFE_DOC_TYPE_REFER")]
        public String NFE_DOC_TYPE_REFER { get; set; }
        [XmlElement("NUM_DOCFIS_REFER")]
        public String NUM_DOCFIS_REFER { get; set; }
        [XmlElement("SERIE_DOCFIS_REFER")]
        public String SERIE_DOCFIS_REFER { get; set; }
        [XmlElement("QT_TRIBUTARIA")]
        public String QT_TRIBUTARIA { get; set; }
        [XmlElement("QT_TRIBUTARIA_UNIDADE")]
        public String QT_TRIBUTARIA_UNIDADE { get; set; }
        [XmlElement("QUANT_BC_PIS")]
        public String QUANT_BC_PIS { get; set; }
        /// <summary>
        /// ALIQ_PIS and VLR_ALIQ_PIS are separate elements with separate properties, and nothing
        /// copies one into the other. The same holds for the COFINS and IPI pairs.
        /// </summary>
        [XmlElement("ALIQ_PIS")]
        public String ALIQ_PIS { get; set; }
        [XmlElement("QUANT_BC_COFINS")]
        public String QUANT_BC_COFINS { get; set; }
        [XmlElement("ALIQ_COFINS")]
        public String ALIQ_COFINS { get; set; }
        [XmlElement("VLR_BASE_IPI")]
        public String VLR_BASE_IPI { get; set; }
        [XmlElement("VLR_ALIQ_IPI")]
        public String VLR_ALIQ_IPI { get; set; }
        [XmlElement("VLR_TOTAL_IPI")]
        public String VLR_TOTAL_IPI { get; set; }
        [XmlElement("VLR_TOTAL_IPI_SERV")]
        public String VLR_TOTAL_IPI_SERV { get; set; }
        [XmlElement("QUANT_BC_IPI")]
        public String QUANT_BC_IPI { get; set; }
        [XmlElement("ALIQ_IPI")]
        public String ALIQ_IPI { get; set; }
        /// <summary>
        /// CLENQ here and CENQ further down bind to different element names. XML names match
        /// exactly and by case, so the sender's choice of name decides which property is filled.
        /// </summary>
        [XmlElement("CLENQ")]
        public String CLENQ { get; set; }
        /// <summary>
        /// CST, VBC, PIPI, VIPI, QUNID and VUNID are matched exactly as written; an element with
        /// other casing is ignored as unknown and leaves the property null.
        /// </summary>
        [XmlElement("CST")]
        public String CST { get; set; }
        [XmlElement("VBC")]
        public String VBC { get; set; }
        [XmlElement("PIPI")]
        public String PIPI { get; set; }
        [XmlElement("VIPI")]
        public String VIPI { get; set; }
        [XmlElement("QUNID")]
        public String QUNID { get; set; }
        [XmlElement("VUNID")]
        public String VUNID { get; set; }
        [XmlElement("NADICAO")]
        public String NADICAO { get; set; }
        [XmlElement("NSEQADIC")]
        public String NSEQADIC { get; set; }
        [XmlElement("CFABRICANTE")]
        public String CFABRICANTE { get; set; }
        [XmlElement("VDESCDI")]
        public String VDESCDI { get; set; }
        [XmlElement("VLR_BASE_IR")]
        public String VLR_BASE_IR { get; set; }
        [XmlElement("VLR_TOTAL_IR")]
        public String VLR_TOTAL_IR { get; set; }
        [XmlElement("VLR_ALIQ_IR")]
        public String VLR_ALIQ_IR { get; set; }
        [XmlElement("VLR_BASE_INSS")]
        public String VLR_BASE_INSS { get; set; }
        [XmlElement("VLR_TOTAL_INSS")]
        public String VLR_TOTAL_INSS { get; set; }
        [XmlElement("VLR_ALIQ_INSS")]
        public String VLR_ALIQ_INSS { get; set; }
        /// <summary>
        /// NFE_DOC_TYPE is kept as text, so any value is accepted; it has no enum check like the
        /// one on NFE_ISSUER_REC.ESTADO.
        /// </summary>
        [XmlElement("NFE_DOC_TYPE")]
        public String NFE_DOC_TYPE { get; set; }
        [XmlElement("VLR_BASE_II")]
        public String VLR_BASE_II { get; set; }
        [XmlElement("VLR_TOTAL_II")]
        public String VLR_TOTAL_II { get; set; }
        [XmlElement("VLR_ALIQ_II")]
        public String VLR_ALIQ_II { get; set; }
        [XmlElement("VLR_BASE_PIS_ST")]
        public String VLR_BASE_PIS_ST { get; set; }
        [XmlElement("VLR_TOTAL_PIS_ST")]
        public String VLR_TOTAL_PIS_ST { get; set; }
        [XmlElement("VLR_ALIQ_PIS_ST")]
        public String VLR_ALIQ_PIS_ST { get; set; }
        [XmlElement("VLR_BASE_STE")]
        public String VLR_BASE_STE { get; set; }
        [XmlElement("VLR_TOTAL_STE")]
        public String VLR_TOTAL_STE { get; set; }
        [XmlElement("VLR_ALIQ_STE")]
        public String VLR_ALIQ_STE { get; set; }
        [XmlElement("VL_DESP_ADU")]
        public String VL_DESP_ADU { get; set; }
        [XmlElement("VL_IOF")]
        public String VL_IOF { get; set; }
        [XmlElement("VLABATNT")]
        public String VLABATNT { get; set; }
        /// <summary>
        /// The serializer handles escaping for free text, so a value holding an ampersand or a
        /// less-than sign is escaped on write and restored on read.
        /// </summary>
        [XmlElement("INF_AD_PROD")]
        public String INF_AD_PROD { get; set; }
        [XmlElement("MOTDESICMS")]
        public String MOTDESICMS { get; set; }
        [XmlElement("VLR_ICMS_OP")]
        public String VLR_ICMS_OP { get; set; }
        [XmlElement("VLR_ICMS_DIFF")]
        public String VLR_ICMS_DIFF { get; set; }
        [XmlElement("VLR_BC_ST_RET")]
        public String VLR_BC_ST_RET { get; set; }
        [XmlElement("VLR_ICMS_ST_RET")]
        public String VLR_ICMS_ST_RET { get; set; }
        [XmlElement("PERC_DIFF")]
        public String PERC_DIFF { get; set; }
        /// <summary>
        /// N_FCI and FCI_NUMBER are two distinct elements; both may be present, and neither is
        /// derived from the other.
        /// </summary>
        [XmlElement("N_FCI")]
        public String N_FCI { get; set; }
        [XmlElement("PERC_DEVOL")]
        public String PERC_DEVOL { get; set; }
        [XmlElement("VLR_IPI_DEVOL")]
        public String VLR_IPI_DEVOL { get; set; }
        [XmlElement("NFE_MODEL_TYPE_REFER")]
        public String NFE_MODEL_TYPE_REFER { get; set; }
        /// <summary>
        /// ORIGIN_CODE and TP_ORIGEM_ITEM map separate elements and are not linked here.
        /// </summary>
        [XmlElement("ORIGIN_CODE")]
        public String ORIGIN_CODE { get; set; }
        [XmlElement("FCI_NUMBER")]
        public String FCI_NUMBER { get; set; }
        [XmlElement("CENQ")]
        public String CENQ { get; set; }
        /// <summary>
        /// VLR_BASE_REDU_ICMSST is a different element from VLR_BASE_REDU_ICMS_ST above, and each
        /// property is filled only by its own exact spelling.
        /// </summary>
        [XmlElement("VLR_BASE_REDU_ICMSST")]
        public String VLR_BASE_REDU_ICMSST { get; set; }
        [XmlElement("CEST_CODE")]
        public String CEST_CODE { get; set; }
        [XmlElement("VLR_BASE_ICMS_DIFAL")]
        public String VLR_BASE_ICMS_DIFAL { get; set; }
        [XmlElement("PERC_ICMS_FCP_UF_DESTINO")]
        public String PERC_ICMS_FCP_UF_DESTINO { get; set; }
        [XmlElement("VLR_ALIQ_ICMS_UF_DESTINO")]
        public String VLR_ALIQ_ICMS_UF_DESTINO { get; set; }
        [XmlElement("VLR_ALIQ_ICMS_DIFAL_INTER")]
        public String VLR_ALIQ_ICMS_DIFAL_INTER { get; set; }
        [XmlElement("PERC_ICMS_DIFAL_UF_DESTINO")]
        public String PERC_ICMS_DIFAL_UF_DESTINO { get; set; }
        [XmlElement("VLR_ICMS_FCP_UF_DESTINO")]
        public String VLR_ICMS_FCP_UF_DESTINO { get; set; }
        [XmlElement("VLR_ICMS_DIFAL_UF_DESTINO")]
        public String VLR_ICMS_DIFAL_UF_DESTINO { get; set; }
        [XmlElement("VLR_ICMS_DIFAL_UF_REMETENTE")]
        public String VLR_ICMS_DIFAL_UF_REMETENTE { get; set; }
        [XmlElement("VLR_ALIQ_FCP_ST")]
        public String VLR_ALIQ_FCP_ST { get; set; }
        [XmlElement("VLR_FCP_ST")]
        public String VLR_FCP_ST { get; set; }
        /// <summary>
        /// Like every string field, VLR_TRIB_APROX is omitted on write when left null, so a
        /// consumer that needs the element must set at least an empty string.
        /// </summary>
        [XmlElement("VLR_TRIB_APROX")]
        public String VLR_TRIB_APROX { get; set; }
        [XmlElement("VLR_BASE_FCP_ST")]
        public String VLR_BASE_FCP_ST { get; set; }
        /// <summary>
        /// This is the only non-string member, and its name matches its type, which C# allows. Its
        /// place in declaration order puts the element between VLR_BASE_FCP_ST and
        /// VLR_BASE_FCP_ICMS on write. When the element is absent on read, the property is null, so
        /// code reaching NB_OBJ_FM_NFE_DOCDTL_PHARM_REC must check both levels for null.
        /// </summary>
        [XmlElement("NFE_DETAIL_PHARM_TBL")]
        public NFE_DETAIL_PHARM_TBL NFE_DETAIL_PHARM_TBL { get; set; }
        [XmlElement("VLR_BASE_FCP_ICMS")]
        public String VLR_BASE_FCP_ICMS { get; set; }
        [XmlElement("VLR_TOTAL_ALIQ_ST_FCP")]
        public String VLR_TOTAL_ALIQ_ST_FCP { get; set; }
        [XmlElement("RELEVANT_SCALE_IND")]
        public String RELEVANT_SCALE_IND { get; set; }
        /// <summary>
        /// MANUFACTURER_CNPJ is raw text, so the sender's formatting, with or without separators,
        /// is kept.
        /// </summary>
        [XmlElement("MANUFACTURER_CNPJ")]
        public String MANUFACTURER_CNPJ { get; set; }
        [XmlElement("FISCAL_BENEFIT_CODE")]
        public String FISCAL_BENEFIT_CODE { get; set; }
        [XmlElement("VLR_BASE_FCP_ST_RETIDO")]
        public String VLR_BASE_FCP_ST_RETIDO { get; set; }
        [XmlElement("VLR_ALIQ_FCP_ST_RETIDO")]
        public String VLR_ALIQ_FCP_ST_RETIDO { get; set; }
        [XmlElement("VLR_FCP_ST_RETIDO")]
        public String VLR_FCP_ST_RETIDO { get; set; }
        [XmlElement("REDUCTION_EFFECTIVE_BC")]
        public String REDUCTION_EFFECTIVE_BC { get; set; }
        [XmlElement("VL_EFFECTIVE_BC")]
        public String VL_EFFECTIVE_BC { get; set; }
        [XmlElement("ALIQ_EFFECTIVE_ICMS")]
        public String ALIQ_EFFECTIVE_ICMS { get; set; }
        [XmlElement("VL_EFFECTIVE_ICMS")]
        public String VL_EFFECTIVE_ICMS { get; set; }
        /// <summary>
        /// As the last member in declaration order, this element is written after all the others in
        /// the record.
        /// </summary>
        [XmlElement("VLR_BASE_ICMS_FCP_UF_DESTINO")]
        public String VLR_BASE_ICMS_FCP_UF_DESTINO { get; set; }

    }
}
