/*
 * Completion item that inserts a dotted reference made of a letter and a name, showing that same
 * text as both its label and its tooltip.
 */
using System.Windows.Media;

using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CompletationData
{
    public class ElementCompletionData : ICompletionData
    {
        public ElementCompletionData(string letter, string text)
        {
            // For example, letter S and text Name give S.Name.
            Text = string.Concat(letter, ".", text);
        }

        public System.Windows.Media.ImageSource Image
        {
            get { return null; }
        }

        public string Text { get; private set; }

        public object Content
        {
            get { return Text; }
        }

        public object Description
        {
            get { return Text; }
        }

        public double Priority
        {
            get { return 0; }
        }

        public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
        {
            //Remove a palavra anterior para poder colocar a palavra completa
            textArea.Document.Replace(completionSegment.Offset - 2, 2, string.Empty);
            // Runs after the two characters before the segment have been removed. An offset below
            // two makes that earlier Replace throw, since the document rejects a negative offset.
            textArea.Document.Replace(completionSegment, Text);
        }
    }
}
