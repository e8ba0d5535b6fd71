/*
 * Kinds of branch a rule conditional statement can take. Unlike the sibling enums, it has no
 * Description attributes.
 */
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums {
	public enum RuleConditionalStatementType {
		If,
		Else,
		ElseIf
	}
}
