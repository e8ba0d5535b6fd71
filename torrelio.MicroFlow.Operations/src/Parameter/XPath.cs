using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
namespace torrelio.MicroFlow.Operations.Parameter
{
	public class XPath : IParamType
	{
		/// <summary>
		/// Retorna o campo da regra procurado no documento usando Xpath
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public string ParamRule(ComponentBag bag, string ParamRule)
		{
			// The true flag is passed through to the helper along with the document and the rule
			// as an XPath expression.
			var result = XmlHelper.GetValueByXPathComplete(bag.InputProcess.Document, ParamRule, true);
			return result;
		}
	}
}
