/*
 * Base of a chain of rule links: each Solve answers its own rule or forwards the call to Sucessor.
 */
using torrelio.MicroFlow.Operations.Enum;
namespace torrelio.MicroFlow.Operations.Logic
{
	public abstract class LogicalChain
	{
		protected LogicalChain Sucessor;
		public abstract bool Solve(string baseValue, string comparativeValue, LogicRuleEnum rule);
	}
}
