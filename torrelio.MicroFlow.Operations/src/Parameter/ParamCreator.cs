using System;

namespace torrelio.MicroFlow.Operations.Parameter
{
	/// <summary>
	/// Builds a parameter resolver from a ParamTypeEnum whose member names must equal class names
	/// in this namespace.
	/// </summary>
	public static class ParamCreator
	{
		private static readonly String paramNameSpace = "torrelio.MicroFlow.Operations.Parameter.";

		/// <summary>
		/// Cria uma instancia de um IParamType
		/// </summary>
		/// <param name="paramType"></param>
		/// <returns></returns>
		public static IParamType CreateInstanceParamType(Model.Components.ParamTypeEnum paramType)
		{
			// Obtém o nome do Tipo a ser instaciado
			var typeName = paramNameSpace + paramType.ToString();

			// Carrega o tipo a ser instaciado
			var newType = Type.GetType(typeName);

			// Cria uma instancia de acordo com o tipo carregado
			var instanceParamType = (IParamType)Activator.CreateInstance(newType);

			// A member with no matching class leaves the type null, so CreateInstance throws.
			return instanceParamType;
		}
	}
}
