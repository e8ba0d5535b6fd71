namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child
{
    /// <summary>
    /// The error message rule exception vo.
    /// </summary>
    public class ErrorMessageRuleExceptionVO
    {
        #region Fields

        /// <summary>
        /// The message.
        /// </summary>
        public string Message;

        #endregion
    }
}
