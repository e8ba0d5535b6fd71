namespace torrelio.Map4Connect.Functions.Helpers
{
    /// <summary>Registry value under HKEY_LOCAL_MACHINE (the mapper functions' RegistryHelper).</summary>
    public class RegistryHelper
    {
        public string GetRegistryHelper(string keyPath, string valueName)
        {
            return lorlaTra.Mapper.Functions.RegistryHelper.GetKeyValue(keyPath, valueName);
        }
    }
}
