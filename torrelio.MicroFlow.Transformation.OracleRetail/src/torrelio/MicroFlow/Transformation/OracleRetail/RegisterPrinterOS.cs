/*
 * Connects a printer under another user's credentials: it logs on with the given user and
 * password, impersonates that token while adding the printer connection, and closes the token
 * whatever the outcome. A logon or connection failure raises Win32Exception with the Windows error
 * code.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace torrelio.MicroFlow.Transformation.OracleRetail
{
    /// <summary>
    /// Connects the operating system to the document's printer ("\\Server\Printer" or
    /// "@TCP:Server@Printer") as the configured user (Windows: LogonUser and winspool).
    /// </summary>
    public class RegisterPrinterOS
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool AddPrinterConnection(string name);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public void RegisterOSPrinter(string printerKey, string user, string password)
        {
            // An "@TCP:" key becomes a UNC path: "@TCP:Server@Printer" drops its five-character
            // prefix to give "Server@Printer", each '@' turns into '\', and the result is
            // "\\Server\Printer". Any other key is used as given.
            var printer = printerKey.StartsWith("@TCP:") ? @"\\" + printerKey.Substring(5).Replace('@', '\\') : printerKey;

            IntPtr token;
            // LOGON32_LOGON_NEW_CREDENTIALS (9), LOGON32_PROVIDER_WINNT50 (3)
            if (!LogonUser(user, null, password, 9, 3, out token))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                // Disposing the impersonation context at the end of this using block returns the
                // thread to its own identity.
                using (WindowsIdentity.Impersonate(token))
                {
                    if (!AddPrinterConnection(printer))
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                CloseHandle(token);
            }
        }
    }
}
