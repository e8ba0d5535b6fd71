namespace lorlaTra.Client.Core.Util.Services.Enums
{
    /// <summary>
    /// Values 0 to 4 follow the Windows service start type codes.
    /// </summary>
    public enum ServiceBootFlag
    {
        Start = 0x00000000,
        SystemStart = 0x00000001,
        AutoStart = 0x00000002,
        DemandStart = 0x00000003,
        Disabled = 0x00000004
    }

    /// <summary>
    /// Unknown (-1) and NotFound (0) are not Windows states; the rest number the states this code
    /// uses.
    /// </summary>
    public enum ServiceState
    {
        Unknown = -1, // The state cannot be (has not been) retrieved.
        NotFound = 0, // The service is not known on the host server.
        Stop = 1, // The service is NET stopped.
        Run = 2, // The service is NET started.
        Stopping = 3,
        Starting = 4,
    }

    /// <summary>
    /// Values 0 to 3 follow the Windows service error control levels.
    /// </summary>
    public enum ServiceError
    {
        Ignore = 0x00000000,
        Normal = 0x00000001,
        Severe = 0x00000002,
        Critical = 0x00000003
    }
}
