/*
 * Comparison operators for rule conditions. Each member's Description holds its C-style symbol,
 * for example "==" for Equals and "<=" for LessThanOrEquals.
 */
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums {
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum RuleConditionCompareType {
		[Description("==")]
		Equals,
		[Description("!=")]
		NotEquals,
		[Description(">")]
		GreaterThan,
		[Description(">=")]
		GreaterThanOrEquals,
		[Description("<")]
		LessThan,
		[Description("<=")]
		LessThanOrEquals
	}
}
