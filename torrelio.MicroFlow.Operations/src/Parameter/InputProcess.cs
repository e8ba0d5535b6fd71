using System;
using System.Linq.Expressions;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations;
namespace torrelio.MicroFlow.Operations.Parameter
{
	public class InputProcess : IParamType
	{
		/// <summary>
		/// Retorna o valor de uma propriedade de InputProcess
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			// Reads a property of InputProcess by name through reflection; ParamRule must match a
			// public property name exactly.
			var input = bag.InputProcess;
			// An unknown name or a null property value throws here, since GetProperty and GetValue
			// results are used directly.
			var result = input.GetType().GetProperty(ParamRule).GetValue(input).ToString();
			return result;
		}
	}
}
