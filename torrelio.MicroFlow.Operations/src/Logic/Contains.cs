/*
 * Chain link that answers the Contains rule with an ordinal, case-sensitive substring test and
 * passes any other rule on to Different.
 */
using torrelio.MicroFlow.Operations.Enum;

namespace torrelio.MicroFlow.Operations.Logic
{
	public class Contains : LogicalChain
	{
		public Contains()
		{
			Sucessor = new Different();
		}

		public override bool Solve(string Text, string Value, LogicRuleEnum rule)
		{
			if (LogicRuleEnum.Contains == rule)
			{
				return Text.Contains(Value);
			}

			return Sucessor.Solve(Text, Value, rule);
		}
	}
}
