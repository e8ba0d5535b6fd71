/*
 * Starts impersonating a local Windows account. DoImpersonationConnection logs the user on with
 * LogonUser against the machine name and impersonates the token it gets. When the logon fails or
 * throws, it impersonates the current identity instead, so callers get a context rather than the
 * logon error. The caller reverts by calling Undo on that context.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace torrelio.Map4Connect.Functions.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class AuthenticationHelper
    {
        /// <summary>
        /// These are the Win32 values LOGON32_LOGON_INTERACTIVE and LOGON32_PROVIDER_DEFAULT.
        /// </summary>
        private const int LogonInteractive = 2;
        private const int LogonProviderDefault = 0;

        [DllImport("advapi32.dll")]
        public static extern bool LogonUser(string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out IntPtr phToken);

        [DllImport("kernel32.dll")]
        public extern static bool CloseHandle(IntPtr hObject);

        public static WindowsImpersonationContext DoImpersonationConnection(string credentialsUserName, string credentialsPassword)
        {
            WindowsImpersonationContext impersonatedUser = null;
            IntPtr administratorToken = IntPtr.Zero;

            try
            {
                Console.WriteLine("windows identify before impersonation: " + WindowsIdentity.GetCurrent().Name);
                bool returnValue = LogonUser(credentialsUserName,Environment.MachineName,credentialsPassword,LogonInteractive,LogonProviderDefault,out administratorToken);

                if (!returnValue)
                {               
                    return WindowsIdentity.GetCurrent().Impersonate();
                }
                else
                {
                    impersonatedUser = WindowsIdentity.Impersonate(administratorToken);
                }

                return impersonatedUser;
            }
            catch (Exception)
            {
                return WindowsIdentity.GetCurrent().Impersonate();
            }
            finally
            {
                // The token handle from LogonUser is closed on every path once the call has set
                // it.
                if (administratorToken != IntPtr.Zero)
                {
                    CloseHandle(administratorToken);
                }
            }
        }
    }
}
