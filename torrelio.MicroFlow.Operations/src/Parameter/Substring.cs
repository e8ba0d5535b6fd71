using System;
using torrelio.MicroFlow.Model.Process;
namespace torrelio.MicroFlow.Operations.Parameter
{
	public class Substring : IParamType
	{
		/// <summary>
		/// Retorna o campo da regra procurado no documento usando substring
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			// ParamRule is "start;length", both integers, so "3;5" takes five characters starting
			// at index 3.
			int start = Int32.Parse(ParamRule.Split(';')[0]);
			int length = Int32.Parse(ParamRule.Split(';')[1]);
			// Throws when the range runs past the end of the document.
			var result = bag.InputProcess.Document.Substring(start, length);
			return result;
		}
	}
}
