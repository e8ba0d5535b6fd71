/*
 * Chain link for GREATEROREQUAL, reached after RegexOperartor; it hands other rules to
 * LessOrEqualThan, the final link.
 */
using System;
using torrelio.MicroFlow.Operations.Enum;

namespace torrelio.MicroFlow.Operations.Logic
{
	public class GreaterOrEqualThan : LogicalChain
	{
		public GreaterOrEqualThan()
		{
			Sucessor = new LessOrEqualThan();
		}

		public override bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.GreaterOrEqualThan)
			{
				// Both sides are parsed as Int64, so "10" >= "9" is true even though ordinal text
				// order puts "10" first.
				return Convert.ToInt64(baseValue) >= Convert.ToInt64(comparativeValue);
			}

			return Sucessor.Solve(baseValue, comparativeValue, rule);
		}
	}
}
