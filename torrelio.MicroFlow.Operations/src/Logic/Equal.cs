/*
 * Chain link for the = rule, using ordinal, case-sensitive string equality; any other rule passes
 * on to GreaterThan.
 */
using torrelio.MicroFlow.Operations.Enum;

namespace torrelio.MicroFlow.Operations.Logic
{
	public class Equal : LogicalChain
	{
		public Equal()
		{
			Sucessor = new GreaterThan();
		}

		public override bool Solve(string baseString, string comparativeString, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.Equal)
			{
				return baseString.Equals(comparativeString);
			}

			return Sucessor.Solve(baseString, comparativeString, rule);
		}
	}
}
