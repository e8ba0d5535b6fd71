/*
 * Kinds of rule variable, each described by its prefix symbol: "#" for local, "$" for global and
 * "T" for the target element.
 */
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums {
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum RuleVariableType {
		[Description("#")]
		LocalVariable,
		[Description("$")]
		GlobalVariable,
		[Description("T")]
		TargetElement
	}
}
