/*
 * Wraps UCRuleCodeEditor in a Windows Forms ElementHost so that WinForms forms can hold the WPF
 * editor. The constructor creates one editor and makes it the host's child. Every property and
 * method then forwards to that instance without adding logic, so rule-format conversion,
 * completion and error display behave exactly as in the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms.Integration;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor
{
    /// <summary>
    /// The designer and serializer types are named by string, so the Windows Forms designer treats
    /// the host like an ordinary control.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ControlDesigner, System.Design")]
    [DesignerSerializer("System.ComponentModel.Design.Serialization.TypeCodeDomSerializer , System.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
    public class UCRuleCodeEditorWinformsHost : ElementHost
    {
        #region Local Variables

        /// <summary>
        /// Protected, so derived hosts can reach the wrapped editor directly. It is set once, in
        /// the constructor.
        /// </summary>
        protected UCRuleCodeEditor ucRuleCodeEditor;

        #endregion Local Variables

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public string RuleContent
        {
            // Reads and writes pass through the editor's conversion, so values here are in the
            // stored, marker-wrapped form.
            get { return ucRuleCodeEditor.RuleContent; }
            set { ucRuleCodeEditor.RuleContent = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public IList<RuleFunctionVO> FunctionsList
        {
            get { return ucRuleCodeEditor.FunctionsList; }
            set { ucRuleCodeEditor.FunctionsList = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public List<String> RuleInputLayoutXPathsList
        {
            // The same List instances are shared with the editor, which sorts them in place when
            // completion opens.
            get { return ucRuleCodeEditor.RuleInputLayoutXPathsList; }
            set { ucRuleCodeEditor.RuleInputLayoutXPathsList = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public List<String> RuleTargetLayoutXPathsList
        {
            get { return ucRuleCodeEditor.RuleTargetLayoutXPathsList; }
            set { ucRuleCodeEditor.RuleTargetLayoutXPathsList = value; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public UCRuleCodeEditorWinformsHost()
        {
            ucRuleCodeEditor = new UCRuleCodeEditor();
            // Assigning Child is what makes ElementHost display the WPF control on the WinForms
            // surface.
            Child = ucRuleCodeEditor;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="message"></param>
        public void ShowMessageError(int lineNumber, string message)
        {
            // lineNumber is an editor line and is used as given to place the caret.
            ucRuleCodeEditor.ShowMessageError(lineNumber, message);
        }

        /// <summary>
        /// 
        /// </summary>
        public void ClearMessageError()
        {
            ucRuleCodeEditor.ClearMessageError();
        }

        #endregion Public Methods
    }
}
