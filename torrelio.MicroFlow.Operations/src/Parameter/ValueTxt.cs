using System;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
namespace torrelio.MicroFlow.Operations.Parameter
{
	/// <summary>
	/// Resolves a value from a text document using a rule split on the '§' character.
	/// </summary>
	public class ValueTxt: IParamType
	{
		/// <summary>
		/// Retorna o valor de um atributo localizado conforme separador especificado
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="ParamRule"></param>
		/// <returns></returns>
		public String ParamRule(ComponentBag bag, String ParamRule)
		{
			// The rule needs at least three '§'-separated parts; the third must parse as an
			// integer.
			var inputs = ParamRule.Split('§');
			var str = inputs[0];
			var sep1 = inputs[1];
			var sep2 = inputs[2];
			var result = FileHelper.GetValueText(bag.InputProcess.Document, str, sep1, Int32.Parse(sep2));
			return result;
		}
	}
}
