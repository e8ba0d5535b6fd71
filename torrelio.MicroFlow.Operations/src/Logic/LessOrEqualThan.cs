/*
 * Chain link for LESSOREQUAL and the last link of the chain that StarterChain builds, so it is
 * given no successor.
 */
using System;
using torrelio.MicroFlow.Operations.Enum;
namespace torrelio.MicroFlow.Operations.Logic
{
	public class LessOrEqualThan : LogicalChain
	{
		public LessOrEqualThan()
		{
			Sucessor = null;
		}

		public override bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.LessOrEqualThan)
			{
				// The comparison is numeric: "007" <= "7" is true because both parse to 7.
				return Convert.ToInt64(baseValue) <= Convert.ToInt64(comparativeValue);
			}

			return Sucessor.Solve(baseValue, comparativeValue, rule);
		}
	}
}
