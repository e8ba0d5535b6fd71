namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    /// <summary>
    /// NotExecuted is -1 so it can be told apart from Success at 0.
    /// </summary>
    public enum ProcessParserResultEnum
    {
        NotExecuted = -1,
        Success = 0,
        Error = 1,
        // Older names of the members above (same values), for callers written against them.
        Successfully = Success,
        SuccessParser = Success,
        UnknownError = Error
    }
}
