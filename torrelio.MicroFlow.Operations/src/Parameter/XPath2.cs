using System;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
namespace torrelio.MicroFlow.Operations.Parameter
{
	public class XPath2 : IParamType
	{
		/// <summary>
		/// Retorna o campo da regra procurado no documento usando Xpath2
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			// Evaluates ParamRule against the document with the XPath2 helper instead of the plain
			// XPath one.
			var result = XmlHelper.GetValueByXPath2(bag.InputProcess.Document, ParamRule);
			return result;
		}
	}
}
