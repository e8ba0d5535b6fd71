/*
 * Bit flags for access rights on one Windows service, meant to be combined with bitwise OR.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums
{
    [Flags]
    public enum ServiceRights
    {
        QueryConfig = 1,

        ChangeConfig = 2,

        QueryStatus = 4,

        EnumerateDependants = 8,

        Start = 16,

        Stop = 32,

        PauseContinue = 64,

        Interrogate = 128,

        UserDefinedControl = 256,

        Delete = 65536,

        StandardRightsRequired = 983040,

        /// <summary>
        /// This is the union of all other members, so (AllAccess &amp; right) == right holds for
        /// each of them.
        /// </summary>
        AllAccess = QueryConfig | ChangeConfig | QueryStatus | EnumerateDependants |
                    Start | Stop | PauseContinue | Interrogate | UserDefinedControl |
                    Delete | StandardRightsRequired
    }
}
