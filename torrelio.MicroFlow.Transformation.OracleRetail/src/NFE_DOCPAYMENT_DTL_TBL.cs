using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Tabela de Informações adicionais de pagamento (NFE_DOCPAYMENT_DTL_TBL)
	/// </summary>
	[XmlRoot("NFE_DOCPAYMENT_DTL_TBL")]
	public class NFE_DOCPAYMENT_DTL_TBL
	{
		/// <summary>
		/// Obj de Informações adicionais de pagamento(OBJ_FM_NFE_DOCPAYMENT_DTL_REC)
		/// </summary>
		[XmlElement("OBJ_FM_NFE_DOCPAYMENT_DTL_REC")]
		public OBJ_FM_NFE_DOCPAYMENT_DTL_REC OBJ_FM_NFE_DOCPAYMENT_DTL_REC { get; set; }
	}
}
