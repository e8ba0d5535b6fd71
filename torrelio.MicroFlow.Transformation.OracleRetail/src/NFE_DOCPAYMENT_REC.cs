using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Informações de Pagamento de NFC-e (Categoria NFE_DOCPAYMENT_REC)
	/// </summary>
	[XmlRoot("NFE_DOCPAYMENT_REC")]
	public class NFE_DOCPAYMENT_REC
	{
		/// <summary>
		/// Forma de pagamento
		/// </summary>
		[XmlElement("PAYMENT_METHOD")]
		public string PAYMENT_METHOD { get; set; }

		/// <summary>
		/// Valor do Pagamento
		/// </summary>
		[XmlElement("PAYMENT_AMOUNT")]
		public string PAYMENT_AMOUNT { get; set; }

		/// <summary>
		/// Informações de troco (Obj de Informações adicionais de pagamento-OBJ_FM_NFE_DOCPAYMENT_DTL_REC)
		/// </summary>
		[XmlElement("NFE_DOCPAYMENT_DTL_TBL")]
		public NFE_DOCPAYMENT_DTL_TBL NFE_DOCPAYMENT_DTL_TBL { get; set; }
	}

}
