/*
 * Chain link for REGEX that treats the second argument as the pattern; other rules pass on to
 * GreaterOrEqualThan.
 */
using System.Text.RegularExpressions;
using torrelio.MicroFlow.Operations.Enum;

namespace torrelio.MicroFlow.Operations.Logic
{
	public class RegexOperartor : LogicalChain
	{
		public RegexOperartor()
		{
			Sucessor = new GreaterOrEqualThan();
		}

		public override bool Solve(string value, string pattern, LogicRuleEnum rule)
		{
			if (rule == LogicRuleEnum.Regex)
			{
				// IsMatch is unanchored, so the pattern \d matches "a1"; only ^ and $ in the
				// pattern force a whole-string match.
				return Regex.IsMatch(value, pattern);
			}

			return Sucessor.Solve(value, pattern, rule);
		}
	}
}
