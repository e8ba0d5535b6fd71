using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Informações do transportador/frete (registros NFE_TRANSPORTER_REC)
	/// </summary>
	[XmlRoot("NFE_TRANSPORTER_REC")]
	public class NFE_TRANSPORTER_REC
	{

		/// <summary>
		/// Identificador do Registro
		/// </summary>
		[XmlElement("COD_PFJ")]
		public string COD_PFJ { get; set; }

		/// <summary>
		/// Nome ou Razão Social
		/// </summary>
		[XmlElement("RAZAO_SOCIAL")]
		public string RAZAO_SOCIAL { get; set; }

		/// <summary>
		/// Logradouro
		/// </summary>
		[XmlElement("ENDERECO")]
		public string ENDERECO { get; set; }

		/// <summary>
		/// Nome Fantasia
		/// </summary>
		[XmlElement("FANTASIA")]
		public string FANTASIA { get; set; }

		/// <summary>
		/// Bairro/Distrito
		/// </summary>
		[XmlElement("BAIRRO")]
		public string BAIRRO { get; set; }

		/// <summary>
		/// Código do País 
		/// </summary>
		[XmlElement("COD_PAIS")]
		public string COD_PAIS { get; set; }

		/// <summary>
		/// CNPJ/CPF
		/// </summary>
		[XmlElement("CNPJ")]
		public string CNPJ { get; set; }

		/// <summary>
		/// Inscrição Estadual
		/// </summary>
		[XmlElement("INSCR_ESTADUAL")]
		public string INSCR_ESTADUAL { get; set; }

		/// <summary>
		/// Código Município IBGE
		/// </summary>
		[XmlElement("COD_MUN")]
		public string COD_MUN { get; set; }

		/// <summary>
		/// Número
		/// </summary>
		[XmlElement("NUM")]
		public string NUM { get; set; }

		/// <summary>
		///Complemento 
		/// </summary>
		[XmlElement("COMPLEMENTO")]
		public string COMPLEMENTO { get; set; }

		/// <summary>
		/// Unidade da Federação 
		/// </summary>
		[XmlElement("ESTADO")]
		public string ESTADO { get; set; }

		/// <summary>
		/// Código IBGE do Estado 
		/// </summary>
		[XmlElement("IBG_ESTADO")]
		public string IBG_ESTADO { get; set; }

		/// <summary>
		/// CEP 
		/// </summary>
		[XmlElement("CEP")]
		public string CEP { get; set; }

		/// <summary>
		/// Superintendência da Zona Franca de Manaus - SUFRAMA 
		/// </summary>
		[XmlElement("SUFRAMA")]
		public string SUFRAMA { get; set; }

		/// <summary>
		/// Nome do Município
		/// </summary>
		[XmlElement("CIDADE")]
		public string CIDADE { get; set; }

		/// <summary>
		/// Telefone
		/// </summary>
		[XmlElement("FONE")]
		public string FONE { get; set; }

		/// <summary>
		/// Endereço eletrônico do transportador 
		/// </summary>
		[XmlElement("EMAIL")]
		public string EMAIL { get; set; }

		/// <summary>
		/// Código de identificação Siscomex 
		/// </summary>
		[XmlElement("SISCOMEX_ID")]
		public string SISCOMEX_ID { get; set; }

		/// <summary>
		/// CNAE Fiscal 
		/// </summary>
		[XmlElement("COD_CNAE")]
		public string COD_CNAE { get; set; }

		/// <summary>
		/// Regime Tributario 
		/// </summary>
		[XmlElement("COD_REG_TRIB")]
		public string COD_REG_TRIB { get; set; }

		/// <summary>
		/// Valida etapa de transporte
		/// </summary>
		public bool IsTranspNull
		{
			// Only five fields decide emptiness: company name, state registration, street, city
			// and state. A record holding just a tax id, postal code, phone or email still counts
			// as empty, so adding a field here changes which invoices keep their carrier block.
			get
			{
				// Null and empty string are treated alike, but a value of only spaces is not
				// empty, so whitespace read from XML makes the carrier count as present. All five
				// must be blank for true; any single filled field gives false.
				return string.IsNullOrEmpty(RAZAO_SOCIAL) && string.IsNullOrEmpty(INSCR_ESTADUAL) &&
										string.IsNullOrEmpty(ENDERECO) && string.IsNullOrEmpty(CIDADE) && string.IsNullOrEmpty(ESTADO);
			}
		}
	}
}
