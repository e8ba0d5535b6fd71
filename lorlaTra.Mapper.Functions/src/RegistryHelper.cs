using Microsoft.Win32;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Reads a value of a key under HKEY_LOCAL_MACHINE (as GetConfigParametersValue does for PathInstall).
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>Null when the key or the value does not exist.</summary>
        public static string GetKeyValue(string keyPath, string valueName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key?.GetValue(valueName)?.ToString();
            }
        }
    }
}
