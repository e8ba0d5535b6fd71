/*
 * Supplies a snippet that types a full if/else statement: an empty editable condition field, then
 * two braced blocks whose body lines are separate editable fields prefilled with a tab. Any
 * selected text follows the whole statement.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;
using System;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{
    public class IfElseCommand : ICustomSnippet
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

                snipet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine + "}" + Environment.NewLine });

                // The else part repeats the block shape used by ElseCommand with its own
                // tab-prefilled field, so Tab moves from the condition to the then-body and on to
                // the else-body.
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
            get { return "If Else"; }
        }

        public string Description
        {
            get { return "Snippet para o comando If Else."; }
        }
    }
}
