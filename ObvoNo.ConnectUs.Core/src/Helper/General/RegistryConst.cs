/*
 * Exposes the Win32 predefined registry root handles for local machine and current user.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    public class RegistryConst
    {
        public static UIntPtr LocalMachine = new UIntPtr(0x80000002u);

        public static UIntPtr CurrentUser = new UIntPtr(0x80000001u);
    }
}
