using System;
using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Operations.Parameter
{
	/// <summary>
	/// Returns the whole original document and ignores ParamRule.
	/// </summary>
	public class OriginalDocument : IParamType
	{
		/// <summary>
		/// Retorna o conteudo do documento de entrada original do componente
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			var result = bag.InputProcess.Document;
			return result;
		}
	}
}
