using Microsoft.Win32;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Numeric values match the Windows registry access-right masks, so they must not be
    /// renumbered.
    /// </summary>
    public enum RegistryTypeEnum
    {
        QueryValue = 1,

        SetValue = 2,

        CreateSubKey = 4,

        EnumerateSubKeys = 8,

        Notify = 16,

        CreateLink = 32,

        /// <summary>
        ///  (x86 estrutura de registro seria redirecionada (caminho)
        /// </summary>
        WOW64_32Key = 512,

        /// <summary>
        ///  (x64 estrutura de registro seria redirecionada (caminho)
        /// </summary>
        WOW64_64Key = 256,

        /// <summary>
        /// Sum of both redirection flags, 768.
        /// </summary>
        WOW64_Res = WOW64_32Key + WOW64_64Key,

        Read = 131097,

        Write = 131078,

        Execute = Read,
        
        AllAccess = 983103
    }
}
