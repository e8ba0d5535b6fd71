/*
 * Turns a printer path into UNC form and adds it as a Windows printer connection while
 * impersonating the given user. A failed call becomes a Win32Exception.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using lorlaTra.Client.Core.Util;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Connects the operating system to a shared printer ("\\Server\Printer" or "@TCP:Server@Printer"),
    /// as the given user.
    /// </summary>
    public static class PrinterHelper
    {
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool AddPrinterConnection(string pName);

        public static void RegisterOSPrinter(string printerPortName, string credentialsUserName, string credentialsPassword)
        {
            string printer = printerPortName;
            // For example "@TCP:srv@lp1" becomes "\\srv\lp1": the five-character prefix is dropped
            // and each @ turns into a backslash.
            if (printer.StartsWith("@TCP:"))
                printer = @"\\" + printer.Substring(5).Replace('@', '\\');

            using (AuthenticationHelper.DoImpersonationConnection(credentialsUserName, credentialsPassword))
            {
                // SetLastError keeps the error code for reading right after the call.
                if (!AddPrinterConnection(printer))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
