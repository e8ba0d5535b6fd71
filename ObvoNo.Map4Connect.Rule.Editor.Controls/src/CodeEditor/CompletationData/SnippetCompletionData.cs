/*
 * Wraps an ICustomSnippet as a completion item. The snippet, name and description are read once at
 * construction. Choosing the item clears the typed text and lets AvalonEdit insert the snippet
 * with its editable fields.
 */
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Snippets;
using System.Windows.Media;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CompletationData
{
    public class SnippetCompletionData : ICompletionData
    {
        #region Construction

        public SnippetCompletionData(ICustomSnippet customSnippet)
        {
            // Snipett builds a new Snippet on each read, so this instance keeps one and reuses it
            // on every completion.
            Snippet = customSnippet.Snipett;
            Text = customSnippet.Name + "    ";
            Description = customSnippet.Description;
        }

        #endregion

        #region Members

        public ImageSource Image
        {
            get { return null; }
        }

        public string Text { get; private set; }

        public Snippet Snippet { get; private set; }

        public object Content
        {
            get { return Text; }
        }

        public object Description { get; private set; }

        public double Priority
        {
            get { return 0; }
        }

        public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
        {
            //Remove a palavra anterior para poder colocar a palavra completa
            textArea.Document.Replace(completionSegment.Offset - 2, 2, string.Empty);
            // The segment is emptied rather than filled, so Snippet.Insert places the snippet at
            // the text area's caret or selection instead.
            textArea.Document.Replace(completionSegment, string.Empty);

            Snippet.Insert(textArea);
        }

        #endregion
    }
}
