/*
 * Contract for editor snippets: each supplies an AvalonEdit Snippet plus a display name and
 * description, and SnippetEnum provides the keys SnippetInfo uses to look them up.
 */
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Snippets;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets {
	public interface ICustomSnippet{
        Snippet Snipett { get; }
        string Name { get; }
        string Description { get; }
	}
    public enum SnippetEnum
    {
        Else,
        If,
        IfElse, 
        New,
        GlobalVariable, 
        LocalVariable
    }
}
