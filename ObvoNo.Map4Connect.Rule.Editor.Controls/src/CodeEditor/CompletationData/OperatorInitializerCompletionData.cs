/*
 * Completion item listed under a target layout element XPath. Choosing it inserts an assignment of
 * that path, prefixed with T., to the &new& marker, and that assignment is also its tooltip.
 */
using System.Windows.Media;

using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CompletationData
{
    public class OperatorInitializerCompletionData : ICompletionData
    {
        private const string OperatotInitializer = "&new&";
        private string _formattedValue;

        public OperatorInitializerCompletionData(string targetLayoutElementXPath)
        {
            Text = targetLayoutElementXPath;
            // For example, Order/Item becomes T.Order/Item = &new&; while the list entry shows
            // only Order/Item.
            _formattedValue = string.Format("T.{0} = {1};", Text, OperatotInitializer);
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
            get { return _formattedValue; }
        }

        public double Priority
        {
            get { return 0; }
        }

        public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
        {
            textArea.Document.Replace(completionSegment.Offset - 2, 2, string.Empty);
            // Inserts the formatted assignment rather than Text, unlike the other completion items
            // here.
            textArea.Document.Replace(completionSegment, _formattedValue);
        }
    }
}
