/*
 * Supplies a snippet that types an assignment of the form $.variable = value; with two editable
 * fields, for the completion list built by SnippetCompletionData.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
    public class GlobalVariable : ICustomSnippet
    {
        public Snippet Snipett
        {
            get
            {
                var snipet = new Snippet();

                snipet.Elements.Add(new SnippetTextElement { Text = "$."});
                snipet.Elements.Add(new SnippetReplaceableTextElement { Text = "variable" });
                snipet.Elements.Add(new SnippetTextElement { Text = " = " });
                // The selection element sits between the equals sign and the value field, so any
                // text selected at insertion lands right after " = ", ahead of the value
                // placeholder.
                snipet.Elements.Add(new SnippetSelectionElement());
                snipet.Elements.Add(new SnippetReplaceableTextElement { Text = "value" });
                snipet.Elements.Add(new SnippetTextElement { Text = ";" });
                return snipet;
            }
        }

        public string Name
        {
            get { return "Variável Global"; }
        }

        public string Description
        {
            get { return "Snippet para a declaração de Variável Global."; }
        }
    }
}
