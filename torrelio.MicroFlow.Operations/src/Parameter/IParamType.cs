/*
 * Strategy that resolves a rule string against a ComponentBag into a value.
 */
using System;
using torrelio.MicroFlow.Model.Process;
namespace torrelio.MicroFlow.Operations.Parameter
{
	public interface IParamType
	{
		String ParamRule(ComponentBag bag, String ParamRule);
	}
}
