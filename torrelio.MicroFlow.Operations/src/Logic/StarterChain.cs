/*
 * Entry point of the rule chain: its constructor builds every link, from Contains through
 * LessOrEqualThan, and Solve only delegates to that chain.
 */
using torrelio.MicroFlow.Operations.Enum;

namespace torrelio.MicroFlow.Operations.Logic
{
	public class StarterChain : LogicalChain
	{
		public StarterChain()
		{
			Sucessor = new Contains();
		}

		public override bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule)
		{
			return Sucessor.Solve(baseValue, comparativeValue, rule);
		}
	}
}
