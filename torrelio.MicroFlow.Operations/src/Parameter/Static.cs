using System;
using torrelio.MicroFlow.Model.Process;
namespace torrelio.MicroFlow.Operations.Parameter
{
	/// <summary>
	/// Returns ParamRule itself as the value; the bag is not read.
	/// </summary>
	public class Static : IParamType
	{
		/// <summary>
		/// Retorna o valor estatico
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			return ParamRule;
		}
	}
}
