namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    /// <summary>
    /// Each error value names the stage that failed: parsing the input, mapping, or parsing the
    /// target.
    /// </summary>
    public enum ProcessMapperResultEnum
    {
        Success = 0,
        ErrorParserInput = 1,
        ErrorMapping = 2,
        ErrorParserTarget = 3,
        // Older names of the members above (same values), for callers written against them.
        NotPassOfInputParser = ErrorParserInput,
        MappingNotSuccess = ErrorMapping,
        Error = ErrorMapping,
        Exception = ErrorMapping,
        Fail = ErrorParserTarget,
        WarningsOfLastParser = ErrorParserTarget
    }
}
