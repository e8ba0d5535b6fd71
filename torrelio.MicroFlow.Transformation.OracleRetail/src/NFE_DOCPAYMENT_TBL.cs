using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// Wrapper of the payment record that carries the change value (VLR_TROCO).
    /// </summary>
    [XmlRoot("NFE_DOCPAYMENT_TBL")]
    public class NFE_DOCPAYMENT_TBL
    {
        [XmlElement("OBJ_FM_NFE_DOCPAYMENT_REC")]
        public OBJ_FM_NFE_DOCPAYMENT_REC OBJ_FM_NFE_DOCPAYMENT_REC { get; set; }
    }
}
