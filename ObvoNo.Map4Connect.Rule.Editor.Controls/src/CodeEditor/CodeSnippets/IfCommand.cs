/*
 * Supplies a snippet that types an if statement with an empty editable condition field and a
 * braced body whose one line is an editable tab. The completion list shows it under Name and
 * Description via SnippetCompletionData.
 */
using System;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
    public class IfCommand : ICustomSnippet
    {
        public Snippet Snipett
        {
            get
            {
                var snipet = new Snippet();

                snipet.Elements.Add(new SnippetTextElement { Text = "if(" });

                //Inicio da seleção
                snipet.Elements.Add(new SnippetReplaceableTextElement { Text = string.Empty });

                snipet.Elements.Add(new SnippetTextElement { Text = ")" + Environment.NewLine });

                snipet.Elements.Add(new SnippetTextElement { Text = "{" + Environment.NewLine });

                //Linha de Origem
                snipet.Elements.Add(new SnippetReplaceableTextElement { Text = "\t" });

                // The closing brace is preceded by a newline, so the tab field occupies a line of
                // its own inside the braces.
                snipet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine + "}" + Environment.NewLine });

                //Final da seleção
                snipet.Elements.Add(new SnippetSelectionElement());

                return snipet;
            }
        }

        public string Name
        {
            get { return "If"; }
        }

        public string Description
        {
            get { return "Snippet para o comando If."; }
        }
    }
}
