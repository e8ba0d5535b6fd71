/*
 * Completion item for a rule function. The constructor turns a RuleFunctionVO into call text, with
 * the parameter names as placeholders, and into a multi-section tooltip. Complete inserts that
 * call and selects the first parameter so the user can overwrite it. The selection bounds are
 * computed once in the constructor as distances from the end of Text. Complete subtracts them from
 * the segment's end offset after insertion.
 */
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CompletationData
{
    public class FunctionCompletionData : ICompletionData
    {
        #region Properties

        /// <summary>
        /// Distance from the end of Text to the start of the first parameter name; stays 0 when the
        /// function has no parameters.
        /// </summary>
        private int _startSelection;

        private int _endSelection;

        private string _description = string.Empty;

        #endregion

        #region Construction

        public FunctionCompletionData(RuleFunctionVO ruleFunctionVo)
        {
            // String and XPATH parameters appear quoted via FormatParameterName. For example,
            // STRING parameters a and b on Concat give Concat('a', 'b').
            var parametros = string.Join(", ",((ruleFunctionVo.Parameters.Select(p => string.Format("{0}", FormatParameterName(p)))).ToList()));

            Text = string.Format("{0}({1})", ruleFunctionVo.Name, parametros);

            var par = ruleFunctionVo.Parameters.FirstOrDefault();

            if (par != null)
            {
                // The search starts after the opening parenthesis so that a match inside the
                // function name is skipped. In Concat('a', 'b') the a of Concat is at 4 and the
                // parenthesis at 6, so the match is at 8. With a length of 16 this gives a start
                // of 8 and an end of 7.
                var index = Text.IndexOf(par.Name, Text.IndexOf('(') + 1);
                _startSelection = Text.Length - index;
                _endSelection = Text.Length - (index + par.Name.Length);
            }

            #region Description
            var description = new StringBuilder();

            description.AppendLineFormat("{0}({1})", ruleFunctionVo.Name, string.Join(", ", ruleFunctionVo.Parameters.Select(p => string.Format("{0} {1}", p.Type, p.Name)).ToList()));
            description.AppendLineFormat("\t{0}", ruleFunctionVo.Description);
            description.AppendLine();
            description.AppendLine("Retorno:");
            description.AppendLineFormat("\t{0}", ruleFunctionVo.ReturnDescription);
            description.AppendLine();

            if (ruleFunctionVo.Parameters.Count > 0)
            {
                // The heading is singular for one parameter and plural for more.
                description.AppendLineFormat("Parâmetro{0}:", ruleFunctionVo.Parameters.Count > 1 ? "s" : string.Empty);

                foreach (var item in ruleFunctionVo.Parameters)
                {
                    description.AppendLineFormat("\t" + "{0} {1}:", item.Type, item.Name, item.Description);
                    description.AppendLineFormat("\t\t{0}", item.Description);
                }

                description.AppendLine();
            }

            description.AppendLine("Categoria:");
            description.AppendLineFormat("\t{0}", ruleFunctionVo.Category);
            description.AppendLine();
            description.AppendLineFormat("Autor:");
            description.AppendFormat("\t{0}", ruleFunctionVo.OwnerName);

            _description = description.ToString();
            #endregion
        }

        #endregion

        #region Members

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
            get { return _description; }
        }

        public double Priority
        {
            get { return 0; }
        }

        public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
        {
            textArea.Document.Replace(completionSegment.Offset - 2, 2, string.Empty);
            textArea.Document.Replace(completionSegment, Text);
            
            // In the Concat example the selection spans EndOffset-8 to EndOffset-7, which is the a
            // inside the quotes. With no parameters both values are 0, so the caret lands after
            // the closing parenthesis.
            textArea.Selection = Selection.Create(textArea, completionSegment.EndOffset - _startSelection, completionSegment.EndOffset - _endSelection);
            textArea.Caret.Offset = completionSegment.EndOffset - _endSelection;
        }

        public string FormatParameterName(RuleParameterFunctionVO ruleParameterFunctionVo)
        {
            if (ruleParameterFunctionVo.Type == TypeEnum.STRING
              || ruleParameterFunctionVo.Type == TypeEnum.XPATH)
            {
                return string.Format("'{0}'", ruleParameterFunctionVo.Name);
            }

            return ruleParameterFunctionVo.Name;
        }

        #endregion
    }
}
