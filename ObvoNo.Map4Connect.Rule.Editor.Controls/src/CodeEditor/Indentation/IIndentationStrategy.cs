using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation {
	/// <summary>
	/// Indentation strategy that can only indent a part of the text document.
	/// </summary>
	public interface IIndentationStrategy 
	{
		/// <summary>Indent a single line</summary>
		void IndentLine(TextDocument document, DocumentLine line);

		/// <summary>Indent multiple lines</summary>
		void IndentLines(TextDocument document, int beginLine, int endLine);
	}
}
