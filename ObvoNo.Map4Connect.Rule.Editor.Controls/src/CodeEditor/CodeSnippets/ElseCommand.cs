/*
 * Supplies an AvalonEdit snippet that types an else block whose single body line is an editable
 * field prefilled with a tab. SnippetCompletionData reads Snipett, Name and Description to offer
 * it in the completion list.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;
using System;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
    public class ElseCommand : ICustomSnippet
    {
        public Snippet Snipett
        {
            get
            {
                // Each read of Snipett builds a fresh Snippet with new element instances.
                var snipet = new Snippet();

                snipet.Elements.Add(new SnippetTextElement { Text = "else" + Environment.NewLine });
                snipet.Elements.Add(new SnippetTextElement { Text = "{" + Environment.NewLine });

                //Linha de Origem
                snipet.Elements.Add(new SnippetReplaceableTextElement { Text = "\t" });

                snipet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine + "}" + Environment.NewLine });

                //Final da seleção
                snipet.Elements.Add(new SnippetSelectionElement());

                return snipet;
            }
        }

        public string Name
        {
            get { return "Else"; }
        }

        public string Description
        {
            get { return "Snippet para o comando Else."; }
        }
    }
}
