/*
 * Builds the local-variable assignment snippet, which inserts "#.variable = value;" with
 * "variable" and "value" as editable fields. The "#" prefix matches the Description of
 * RuleVariableType.LocalVariable.
 */
using System.Windows;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
	public class LocalVariable : ICustomSnippet {
		
		public Snippet Snipett{

			get{
                // A new Snippet is built on every read, so callers never share element state
                // between insertions.
                Snippet snippet = new Snippet();
                snippet.Elements.Add(new SnippetTextElement {
                          Text = "#."});
                snippet.Elements.Add(new SnippetReplaceableTextElement {
                          Text = "variable"});
                snippet.Elements.Add(new SnippetTextElement {
                          Text = " = "});
                // Any text selected in the editor is placed here, right before the "value" field.
                // With "x" selected the result reads "#.variable = xvalue;", and with no selection
                // it reads "#.variable = value;".
                snippet.Elements.Add(new SnippetSelectionElement());
                snippet.Elements.Add(new SnippetReplaceableTextElement {
                          Text = "value"});

                snippet.Elements.Add(new SnippetTextElement { 
                          Text = ";"});
    
                return snippet;
			}
			
		}
		
		public string Name {
			get { return "Variável Local"; }
		}
		
		public string Description {
			get { return "Snippet para a declaração de Variável Local."; }
		}
		
		
	}
}
