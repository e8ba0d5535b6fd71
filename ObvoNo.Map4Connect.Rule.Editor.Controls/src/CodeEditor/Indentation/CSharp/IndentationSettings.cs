namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation.CSharp
{
    /// <summary>
    /// Description of IndentationSettings.
    /// </summary>
    internal sealed class IndentationSettings
    {
        /// <summary>
        /// 
        /// </summary>
        public string IndentString = "\t";
        /// <summary>
        /// 
        /// </summary>
        public bool LeaveEmptyLines = true;
    }
}
