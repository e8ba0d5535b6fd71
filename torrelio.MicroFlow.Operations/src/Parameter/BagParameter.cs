using System;
using torrelio.MicroFlow.Model.Process;
namespace torrelio.MicroFlow.Operations.Parameter
{
	/// <summary>
	/// Looks up a component input parameter whose name matches ParamRule exactly; the first match
	/// wins among duplicates. Internal so that it does not clash with Model.Process.BagParameter
	/// in callers; ParamCreator finds it by name.
	/// </summary>
	internal class BagParameter : IParamType
	{
		/// <summary>
		/// Retorna o valor de um parametro de entrada do componente
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			// With no matching parameter the null-conditional yields null instead of throwing.
			var result = bag.Parameters.Find(p => p.Name == ParamRule)?.Value;
			return result;
		}
	}
}
