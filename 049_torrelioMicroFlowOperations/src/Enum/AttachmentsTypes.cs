using System;

namespace torrelio.MicroFlow.Operations.Enum
{
	/// <summary>
	/// The trailing underscores make these names usable as prefixes.
	/// </summary>
	public enum AttachmentsTypes
	{
		Anexo_,
		Conteudo_,
		Titulo_
	}
}
