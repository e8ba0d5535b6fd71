using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Informações adicionais de importação (registros NFE_IMPORT_HDR_REC)
	/// </summary>
	[XmlRoot("NFE_IMPORT_HDR_REC")]
	public class NFE_IMPORT_HDR_REC
	{
		/// <summary>
		/// Número do documento de importação(DI, Número do Ato Concessório; DUIMP)
		/// </summary>
		[XmlElement("NDI")]
		public string NDI { get; set; }

		/// <summary>
		///Data de registro do documento de importação 
		/// </summary>
		[XmlElement("DDI")]
		public string DDI { get; set; }

		/// <summary>
		///Local de desembaraço 
		/// </summary>
		[XmlElement("XLOCDESEMB")]
		public string XLOCDESEMB { get; set; }

		/// <summary>
		/// Unidade da Federação.Sigla da UF onde o desembaraço aduaneiro ocorreu
		/// </summary>
		[XmlElement("UFDESEMB")]
		public string UFDESEMB { get; set; }

		/// <summary>
		/// Data do desembaraço aduaneiro
		/// </summary>
		[XmlElement("DDESEMB")]
		public string DDESEMB { get; set; }

		/// <summary>
		/// Código do Exportador
		/// </summary>
		[XmlElement("CEXPORTADOR")]
		public string CEXPORTADOR { get; set; }

		/// <summary>
		/// Valor da AFRMM 
		/// </summary>
		[XmlElement("AFRMM_VALUE")]
		public string AFRMM_VALUE { get; set; }

		/// <summary>
		/// Numero do Ato Concessorio Drawback
		/// </summary>
		[XmlElement("NUM_ACDRAW")]
		public string NUM_ACDRAW { get; set; }

		/// <summary>
		/// Sigla do Modalidade do frete
		/// </summary>
		[XmlElement("INCOTERMM")]
		public string INCOTERMM { get; set; }

		/// <summary>
		/// Verifica se todos os nós de importação estão nulos
		/// </summary>
		public bool IsAllNull
		{
			// Every one of the nine fields is checked, so this is true only when the whole import
			// block is blank; a new field added to the class must be added here too or its value
			// will be ignored.
			get
			{
				// IsNullOrEmpty treats a missing element and an empty element the same way, while
				// a whitespace-only value counts as filled and makes the result false.
				return string.IsNullOrEmpty(NDI) && string.IsNullOrEmpty(DDI) && string.IsNullOrEmpty(XLOCDESEMB) && string.IsNullOrEmpty(UFDESEMB)
					&& string.IsNullOrEmpty(DDESEMB) && string.IsNullOrEmpty(CEXPORTADOR) && string.IsNullOrEmpty(AFRMM_VALUE)
					&& string.IsNullOrEmpty(NUM_ACDRAW) && string.IsNullOrEmpty(INCOTERMM);
			}
		}
	}
}
