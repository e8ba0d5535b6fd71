namespace lorlaTra.Client.Interface.Model.LogTrace
{
    /// <summary>
    /// Values are explicit from 0, so keep them unchanged if the numbers are stored.
    /// </summary>
    public enum LogTraceEnum
    {
        LogStart = 0,
        LogEnd = 1,
        LogException = 2,
        LogCustom = 3,
        // The same values under the names the client core (062) uses.
        StartingProcess = LogStart,
        RECEIVE = LogStart,
        FileProcessedSuccessfully = LogEnd,
        SEND = LogEnd,
        ErrorProcessingFile = LogException,
        ERROR = LogException,
        GeneratedFile = LogCustom
    }
}
