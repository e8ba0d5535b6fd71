using System;

namespace torrelio.MicroFlow.Operations.Enum
{
	/// <summary>
	/// The member names are used as markers inside bag parameter names; the trailing underscores
	/// make the first three usable as prefixes.
	/// </summary>
	public enum AttachmentsTypes
	{
		Anexo_,
		Conteudo_,
		Titulo_,
		BagAttachement,
		TitleAttachment,
		XmlAttachment,
		Message,
		Subject,
		Attachment
	}
}
