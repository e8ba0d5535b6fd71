/*
 * Chain link for LESS that compares parsed 64-bit integers; other rules go to RegexOperartor, so
 * the numeric links do not sit next to each other in the chain.
 */
using System;
using torrelio.MicroFlow.Operations.Enum;
namespace torrelio.MicroFlow.Operations.Logic
{
	public class LessThan : LogicalChain
	{
		public LessThan()
		{
			Sucessor = new RegexOperartor();
		}

		public override bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.LessThan)
			{
				// Example: "9" < "10" is true here, whereas ordinal string order would rank "10"
				// first.
				return Convert.ToInt64(baseValue) < Convert.ToInt64(comparativeValue);
			}

			return Sucessor.Solve(baseValue, comparativeValue, rule);
		}
	}
}
