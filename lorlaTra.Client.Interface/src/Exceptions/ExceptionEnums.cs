namespace lorlaTra.Client.Interface.Model.Exceptions
{
    /// <summary>
    /// Values are grouped by hundreds: 1xx success, 2xx communication, 3xx ambient, 4xx
    /// configuration, file and connector problems.
    /// </summary>
    public enum ExceptionCodeEnum
    {
        IsOk = 100,
        CommunicationException = 201,
        AmbientException = 301,
        ConfigurationNotFoundException = 401,
        DirectoryNotFoundException = 402,
        FileException = 403,
        /// <summary>
        /// FileUnavailable uses 413 while 404 and 405 follow; codes are not strictly sequential
        /// within a group.
        /// </summary>
        FileUnavailable = 413,
        ConnectorNotFoundException = 404,
        ConnectorNotResponse = 405,
        // The same values under the names the client core (062) uses.
        ConfigurationFileNotFound = ConfigurationNotFoundException,
        ConfigurationDirectoryNotExists = DirectoryNotFoundException,
        ProcessRestored = IsOk,
        ConnectorSignalled = IsOk,
    }

    /// <summary>
    /// A separate numbering from 1 to 8, unrelated to the codes in ExceptionCodeEnum.
    /// </summary>
    public enum ExceptionEnums
    {
        ConfigurationNotFoundException = 1,
        DirectoryNotFoundException = 2,
        ComponentException = 3,
        FileException = 4,
        ConnectorNotFoundException = 5,
        WebServiceCommunicationException = 6,
        UnknowException = 7,
        LorlaTraException = 8,
        // The same values under the names the client core (062) uses.
        ConfigurationFileNotFound = ConfigurationNotFoundException,
        ConfigurationDirectoryNotExists = DirectoryNotFoundException
    }
}
