/*
 * Logical joiners between rule conditions. None is described as a single space, while And and Or
 * use "&&" and "||".
 */
using System.ComponentModel;


namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums {
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum RuleConditionsOpratorType {
		[Description(" ")]
		None,
		[Description("&&")]
		And,
		[Description("||")]
		Or
	}
}
