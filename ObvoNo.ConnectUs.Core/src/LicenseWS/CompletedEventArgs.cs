/*
 * Result carriers for asynchronous calls to the licence web service. LicenseCompletedEventArgs
 * keeps the results array handed to it and exposes its first element only after the base class has
 * checked that the call neither failed nor was cancelled. Every subclass just forwards its four
 * constructor arguments, which gives each service operation its own event-argument type with
 * identical behaviour.
 */
using System;
using System.ComponentModel;

namespace ObvoNo.ConnectUs.Core.LicenseWS
{
    // Event arguments of the licence web service's asynchronous operations (the delegates in
    // GenerateLicenseWebReference.cs): each carries the operation's result.

    public class LicenseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        /// <summary>
        /// The arguments are stored as given with no checks, so a null or empty results array only
        /// fails when Result is read.
        /// </summary>
        public LicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public object Result
        {
            get
            {
                // On a failed call this rethrows the stored error wrapped in a
                // TargetInvocationException, and on a cancelled call it throws
                // InvalidOperationException, both from AsyncCompletedEventArgs.
                RaiseExceptionIfNecessary();
                // Only index 0 is exposed; an empty array throws IndexOutOfRangeException here.
                return _results[0];
            }
        }
    }

    public class GenerateLicenseCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GenerateLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GenerateNewLicenseCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GenerateNewLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GetApplicationPermissionTokenCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GetApplicationPermissionTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GetBlockMappersCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GetBlockMappersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GetModulesTypeByIdentifierTokenCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GetModulesTypeByIdentifierTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GetPermissionInfoCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GetPermissionInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class GetTokenByLicenseCompletedEventArgs : LicenseCompletedEventArgs
    {
        public GetTokenByLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
