/*
 * Service states, where -1 means unknown and 0 means a service not found.
 */
namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums
{
    public enum ServiceState
    {
        Unknown = -1,

        NotFound = 0,

        Stop = 1,

        Run = 2,

        Stopping = 3,

        Starting = 4
    }
}
