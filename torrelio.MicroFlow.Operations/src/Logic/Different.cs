/*
 * Chain link for the != rule, which negates ordinal string equality, so "A" and "a" count as
 * different; other rules go on to Equal.
 */
using torrelio.MicroFlow.Operations.Enum;
namespace torrelio.MicroFlow.Operations.Logic
{
	public class Different : LogicalChain
	{
		public Different()
		{
			Sucessor = new Equal();
		}

		public override bool Solve(string baseString, string comparativeString, LogicRuleEnum rule)
		{
			if (LogicRuleEnum.Different == rule)
			{
				return !baseString.Equals(comparativeString);
			}

			return Sucessor.Solve(baseString, comparativeString, rule);
		}
	}
}
