/*
 * Holds two UIntPtr values, named for registry roots, as shared static fields.
 */
using System;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class RegistryConst
    {
        public static UIntPtr LocalMachine = new UIntPtr(0x80000002);
        public static UIntPtr CurrentUser = new UIntPtr(0x80000001);
    }
}
