/*
 * Comparison rules evaluated by the LogicalChain links; XmlEnum sets the serialized text, so
 * GreaterThan reads and writes as GREATER.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Operations.Enum
{
	public enum LogicRuleEnum
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no rule.
		/// </summary>
		[XmlEnum("=")]
		Equal = 1,
		[XmlEnum("!=")]
		Different = 2,
		[XmlEnum("GREATER")]
		GreaterThan = 3,
		[XmlEnum("LESS")]
		LessThan = 4,
		[XmlEnum("CONTAINS")]
		Contains = 5,
		[XmlEnum("REGEX")]
		Regex = 6,
		[XmlEnum("GREATEROREQUAL")]
		GreaterOrEqualThan = 7,
		[XmlEnum("LESSOREQUAL")]
		LessOrEqualThan = 8
	}
}
