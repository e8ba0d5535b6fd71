/*
 * Snippet for the initializer operator. It inserts the fixed marker "&new&" and returns a fresh
 * Snippet on each read of Snipett.
 */
using System.Windows;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
	public class OperatorInitializer: ICustomSnippet {
		
		public Snippet Snipett{

			get{
                Snippet snippet = new Snippet();
                
                // This is the only element and it is not replaceable, so inserting it adds plain
                // text with no fields to tab through.
                snippet.Elements.Add(new SnippetTextElement { 
                          Text = "&new&"});
    
                return snippet;
			}
			
		}
		
		public string Name {
			get { return "Nova Instância"; }
		}
		
		public string Description {
			get { return "Snippet para o operador de inicialização."; }
		}
		
		
	}
}
