using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// (OBJ_FM_NFE_DOC_REFER_REC)
	/// </summary>
	[XmlRoot("OBJ_FM_NFE_DOC_REFER_REC")]
	public class OBJ_FM_NFE_DOC_REFER_REC
	{
		/// <summary>
		/// Numero do ECF que emitiu o cupom
		/// </summary>
		[XmlElement("NB_ECF_REFER")]
		public string NB_ECF_REFER { get; set; }

		/// <summary>
		/// Modelo do ECF 
		/// </summary>
		[XmlElement("NB_ECF_MODELO_REFER")]
		public string NB_ECF_MODELO_REFER { get; set; }

		/// <summary>
		/// Número sequencial do cupom dentro do mesmo ECF
		/// </summary>
		[XmlElement("NB_ECF_NUMERO_REFER")]
		public string NB_ECF_NUMERO_REFER { get; set; }

		/// <summary>
		/// Contador de Ordem de Operacao
		/// </summary>
		[XmlElement("NB_ECF_COO_NUMERO_REFER")]
		public string NB_ECF_COO_NUMERO_REFER { get; set; }

		/// <summary>
		/// Numero da chave de acesso da NFE referenciada
		/// </summary>
		[XmlElement("CHAVE_ACESSO_NFE_REFER")]
		public string CHAVE_ACESSO_NFE_REFER { get; set; }

		/// <summary>
		/// Modelo da NFE
		/// </summary>
		[XmlElement("NFE_MODEL_TYPE_REFER")]
		public string NFE_MODEL_TYPE_REFER { get; set; }

		/// <summary>
		/// Codigo identificador do estado referenciado
		/// </summary>
		[XmlElement("IBG_ESTADO_REFER")]
		public string IBG_ESTADO_REFER { get; set; }

		/// <summary>
		/// Data de emissao do documento referenciado
		/// </summary>
		[XmlElement("DATA_EMISSAO_REFER")]
		public string DATA_EMISSAO_REFER { get; set; }

		/// <summary>
		/// Cnpj da matriz ou cpf da filial
		/// </summary>
		[XmlElement("CNPJ_REFER")]
		public string CNPJ_REFER { get; set; }

		/// <summary>
		/// Inscricao estadual
		/// </summary>
		[XmlElement("INSCR_ESTADUAL_REFER")]
		public string INSCR_ESTADUAL_REFER { get; set; }

		/// <summary>
		/// Tipo do documento referenciado
		/// </summary>
		[XmlElement("NFE_DOC_TYPE_REFER")]
		public string NFE_DOC_TYPE_REFER { get; set; }

		/// <summary>
		/// numero do documento fiscal referenciado
		/// </summary>
		[XmlElement("NUM_DOCFIS_REFER")]
		public string NUM_DOCFIS_REFER { get; set; }

		/// <summary>
		/// Serie do documento fiscal
		/// </summary>
		[XmlElement("SERIE_DOCFIS_REFER")]
		public string SERIE_DOCFIS_REFER { get; set; }
	}
}
