/*
 * Chain link for GREATER that compares both strings as 64-bit integers; other rules continue to
 * LessThan.
 */
using System;
using torrelio.MicroFlow.Operations.Enum;
namespace torrelio.MicroFlow.Operations.Logic
{
	public class GreaterThan : LogicalChain
	{
		public GreaterThan()
		{
			Sucessor = new LessThan();
		}

		public override bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.GreaterThan)
			{
				// Convert.ToInt64 turns a null string into 0 and throws FormatException on text
				// such as "abc".
				return Convert.ToInt64(baseValue) > Convert.ToInt64(comparativeValue);
			}

			return Sucessor.Solve(baseValue, comparativeValue, rule);
		}
	}
}
