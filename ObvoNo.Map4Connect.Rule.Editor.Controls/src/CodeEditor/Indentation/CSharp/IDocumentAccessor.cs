/*
 * Line cursor over a document: read or replace the current line's text, then advance with
 * MoveNext.
 */
using ICSharpCode.AvalonEdit;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation.CSharp {
	public interface IDocumentAccessor {
		bool IsReadOnly { get; }
		int LineNumber { get; }
		string Text { get; set; }
		bool MoveNext();	
	}
	
}
