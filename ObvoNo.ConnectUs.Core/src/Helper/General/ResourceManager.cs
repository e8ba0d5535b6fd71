using System.Resources;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Find and read resource (.resx) files
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// Culture string for Brazilian portuguese
        /// </summary>
        private const string PtBrKey = "PT-BR";

        /// <summary>
        /// Stays null until InitializeCurrentCulture runs. An empty value counts as unset and the
        /// setting is read again.
        /// </summary>
        private static string _currentCulture;

        /// <summary>
        /// Reads the user cultura configuration if aplicable and assigns its value to _currentCulture
        /// If not, assigns _currentCulture to default culture (PT-BR)
        /// </summary>
        private static void InitializeCurrentCulture()
        {
            if (string.IsNullOrEmpty(_currentCulture))
            {
                // ?? replaces only null, so an empty DefaultCulture setting is kept, and it is
                // reread on the next call.
                _currentCulture = InterfaceStringExtensions.ReadAppSetting("DefaultCulture", null) ?? PtBrKey;
            }
        }
    }
}
