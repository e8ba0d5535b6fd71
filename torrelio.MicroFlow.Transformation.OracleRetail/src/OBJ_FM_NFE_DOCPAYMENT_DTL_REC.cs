using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Informações adicionais de pagamentos da NFC-e (OBJ_FM_NFE_DOCPAYMENT_DTL_REC)
	/// </summary>
	[XmlRoot("OBJ_FM_NFE_DOCPAYMENT_DTL_REC")]
	public class OBJ_FM_NFE_DOCPAYMENT_DTL_REC
	{
		/// <summary>
		/// Método de pagamento
		/// </summary>
		[XmlElement("METODO_PAGAMENTO")]
		public string METODO_PAGAMENTO { get; set; }

		/// <summary>
		/// Valor do pagamento
		/// </summary>
		[XmlElement("VALOR_PAGAMENTO")]
		public string VALOR_PAGAMENTO { get; set; }

		/// <summary>
		/// Tipo de integracao do pagamento
		/// </summary>
		[XmlElement("TIPO_INTEGRACAO")]
		public string TIPO_INTEGRACAO { get; set; }

		/// <summary>
		/// CNPJ da instituicao de pagamento
		/// </summary>
		[XmlElement("CNPJ_CREDENCIADORA")]
		public string CNPJ_CREDENCIADORA { get; set; }

		/// <summary>
		/// Bandeira do cartao
		/// </summary>
		[XmlElement("BANDEIRA_CARTAO")]
		public string BANDEIRA_CARTAO { get; set; }

		/// <summary>
		/// Número de autorização da operação cartão de crédito e/ou débito
		/// </summary>
		[XmlElement("NUM_AUTORIZA_PAGTO")]
		public string NUM_AUTORIZA_PAGTO { get; set; }
	}
}
