using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
	/// <summary>
	/// Lista com valores válidos para a UF.
	/// </summary>
	public enum UFEnum
	{
		/// <summary>
		/// Rondônia
		/// </summary>
		[XmlEnum(Name = "RO")]
		RO = 11,

		/// <summary>
		/// Acre
		/// </summary>
		[XmlEnum(Name = "AC")]
		AC = 12,

		/// <summary>
		/// Amazonas
		/// </summary>
		[XmlEnum(Name = "AM")]
		AM = 13,

		/// <summary>
		/// Roraima
		/// </summary>
		[XmlEnum(Name = "RR")]
		RR = 14,

		/// <summary>
		/// Pará
		/// </summary>
		[XmlEnum(Name = "PA")]
		PA = 15,

		/// <summary>
		/// Amapá
		/// </summary>
		[XmlEnum(Name = "AP")]
		AP = 16,

		/// <summary>
		/// Tocantins
		/// </summary>
		[XmlEnum(Name = "TO")]
		TO = 17,

		/// <summary>
		/// Maranhão
		/// </summary>
		[XmlEnum(Name = "MA")]
		MA = 21,

		/// <summary>
		/// Piauí
		/// </summary>
		[XmlEnum(Name = "PI")]
		PI = 22,

		/// <summary>
		/// Ceará
		/// </summary>
		[XmlEnum(Name = "CE")]
		CE = 23,

		/// <summary>
		/// Rio Grande do Norte
		/// </summary>
		[XmlEnum(Name = "RN")]
		RN = 24,

		/// <summary>
		/// Paraíba
		/// </summary>
		[XmlEnum(Name = "PB")]
		PB = 25,

		/// <summary>
		/// Pernambuco
		/// </summary>
		[XmlEnum(Name = "PE")]
		PE = 26,

		/// <summary>
		/// Alagoas
		/// </summary>
		[XmlEnum(Name = "AL")]
		AL = 27,

		/// <summary>
		/// Sergipe
		/// </summary>
		[XmlEnum(Name = "SE")]
		SE = 28,

		/// <summary>
		/// Bahia
		/// </summary>
		[XmlEnum(Name = "BA")]
		BA = 29,

		/// <summary>
		/// Minas Gerais
		/// </summary>
		[XmlEnum(Name = "MG")]
		MG = 31,

		/// <summary>
		/// Espírito Santo
		/// </summary>
		[XmlEnum(Name = "ES")]
		ES = 32,

		/// <summary>
		/// Rio de Janeiro
		/// </summary>
		[XmlEnum(Name = "RJ")]
		RJ = 33,

		/// <summary>
		/// São Paulo
		/// </summary>
		[XmlEnum(Name = "SP")]
		SP = 35,

		/// <summary>
		/// Paraná
		/// </summary>
		[XmlEnum(Name = "PR")]
		PR = 41,

		/// <summary>
		/// Santa Catarina
		/// </summary>
		[XmlEnum(Name = "SC")]
		SC = 42,

		/// <summary>
		/// Rio Grande do Sul
		/// </summary>
		[XmlEnum(Name = "RS")]
		RS = 43,

		/// <summary>
		/// Mato Grosso do Sul
		/// </summary>
		[XmlEnum(Name = "MS")]
		MS = 50,

		/// <summary>
		/// Mato Grosso
		/// </summary>
		[XmlEnum(Name = "MT")]
		MT = 51,

		/// <summary>
		/// Goiás
		/// </summary>
		[XmlEnum(Name = "GO")]
		GO = 52,

		/// <summary>
		/// Distrito Federal
		/// </summary>
		[XmlEnum(Name = "DF")]
		DF = 53,

	}
}
