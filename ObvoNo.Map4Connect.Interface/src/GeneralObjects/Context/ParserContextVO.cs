using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
	/// <summary>
	/// Mutable state for one parse run. It starts pessimistic with ProcessParserResult set to
	/// Error, so a run that never sets a result reports failure.
	/// </summary>
	public class ParserContextVO : GlobalContextVO
	{
		/// <summary>
		/// Conteúdo original do documento
		/// </summary>
		public string CurrentDocument;

		public bool ParentIsRequired;
		public bool IsSecondBatchItem;
		/// <summary>
		/// Conteúdo do documento recebido
		/// </summary>
		public string ReceivedDocument;

		/// <summary>
		/// Guarda o conteúdo do documento recebido antes das possíveis alterações durante o processo
		/// </summary>
		public string OriginalDocument;

		public bool ContainsInvalidContent;

		public string LastParentGroupTagName;

		public int CurrentLineNumber;
		public bool LastLineIsToValidateLength;
		public bool LastLineIsToValidateFieldLesserLength;
		public bool ContainsInvalidDocument;
		public CharacterIgnoreGroupElementVO CharacterIgnoreGroupElement;
		public LineInitialValueVO LineInitialValue;
		public ElementTypeEnum GroupElementType;
		/// <summary>
		/// Guarda todas as linhas validadas
		/// </summary>
		public IDictionary<int, string> Lines;

		/// <summary>
		/// Guarda o dictionary de erros parcial no documento quebrado em linhas
		/// </summary>
		public IDictionary<int, string> ErrorLines;

		/// <summary>
		/// Guarda o dictionary de erro referente ao grupo de caracter ignorado que estiver em processo referente as linhas
		/// </summary>
		public IDictionary<int, string> CharacterGroupErrorLines;
		/// <summary>
		/// Informa de convém permitir a ignoração de atributos do XML
		/// </summary>
		public IgnoreAttributesNamespacesEnum IgnoreAttributesNamespaces;

		/// <summary>
		/// Guarda o pai atual
		/// </summary>
		public ElementVO CurrentWithChildrenElement;

		/// <summary>
		/// Guarda o pai tag atual
		/// </summary>
		public TagElementVO ParentTagElement;

		/// <summary>
		/// Guarda o tipo do pai tag atual
		/// </summary>
		public ElementTypeEnum ParentGroupTypeElement;

		public ProcessParserResultEnum ProcessParserResult;

		public List<string> UtilizedXPaths;
		public bool NotAlreadyNextCurrentNodeNumber;
		public ParserContextVO()
		{
			// Line numbering starts at 1, so keys in Lines and ErrorLines are 1-based.
			CurrentLineNumber = 1;
			Lines = new Dictionary<int, string>();
			ErrorLines = new Dictionary<int, string>();
			CharacterGroupErrorLines = new Dictionary<int, string>();
			LineInitialValue = null;
			ExtratedValues = new Dictionary<string, string>();
			ProcessParserResult = ProcessParserResultEnum.Error;
			// The line length check is on by default, while the lesser-length check stays off
			// until it is set.
			LastLineIsToValidateLength = true;
			UtilizedXPaths = new List<string>();
			NotAlreadyNextCurrentNodeNumber = false;
		}

		/// <summary>
		/// The finalizer runs the same cleanup. The null checks let it run after an explicit
		/// Dispose has already nulled the collections.
		/// </summary>
		~ParserContextVO()
		{
			Dispose();
		}

		/// <summary>
		/// Clears and drops the collections, then disposes the child elements it holds and the base
		/// state. The fields are null afterwards, so the context must not be reused after this
		/// call.
		/// </summary>
		public override void Dispose()
		{
			if (Lines != null)
				Lines.Clear();
			Lines = null;
			if (ErrorLines != null)
				ErrorLines.Clear();
			ErrorLines = null;
			if (CharacterGroupErrorLines != null)
				CharacterGroupErrorLines.Clear();
			CharacterGroupErrorLines = null;
			if (UtilizedXPaths != null)
				UtilizedXPaths.Clear();
			UtilizedXPaths = null;
			if (CharacterIgnoreGroupElement != null)
				CharacterIgnoreGroupElement.Dispose();
			// LineInitialValue is only released, not disposed, since it holds plain strings.
			LineInitialValue = null;
			if (CurrentWithChildrenElement != null)
				CurrentWithChildrenElement.Dispose();
			if (ParentTagElement != null)
				ParentTagElement.Dispose();
			base.Dispose();
			System.GC.SuppressFinalize(this);
		}
	}
}
