/*
 * Bit flags for rights on the service control manager, meant to be combined with bitwise OR.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums
{
    [Flags]
    public enum ServiceManagerRights
    {
        Connect = 1,

        CreateService = 2,

        EnumerateService = 4,

        Lock = 8,

        QueryLockStatus = 16,

        ModifyBootConfig = 32,

        StandardRightsRequired = 983040,

        /// <summary>
        /// This is the union of all other members, so it contains each one.
        /// </summary>
        AllAccess = Connect | CreateService | EnumerateService | Lock | QueryLockStatus | ModifyBootConfig | StandardRightsRequired
    }
}
