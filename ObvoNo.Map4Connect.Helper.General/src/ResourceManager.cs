/*
 * Looks up a text by key for the current culture. The culture is read once from the DefaultCulture
 * app setting, with PT-BR used when the setting is absent. It is then cached in a static field
 * that every later GetString call reuses.
 */
using System;
using System.Configuration;

namespace ObvoNo.Map4Connect.Helper.General
{
    public static class ResourceManager
    {
        #region Fields
        private static string _currentCulture;
        #endregion

        #region EnUs/PtBr
        private const string PtBrKey = "PT-BR";
        private const string EnUsKey = "EN-US";
        #endregion

        public static string GetString(string key)
        {
            InitializeCurrentCulture();
            return GetStringValue(key);
        }

        private static void InitializeCurrentCulture()
        {
            // An empty culture counts as unset, so an empty configured value is read again from
            // configuration on every call.
            if (string.IsNullOrEmpty(_currentCulture))
            {
                // The ?? only covers a missing key; a present but empty setting leaves the culture
                // empty.
                _currentCulture = ConfigurationManager.AppSettings["DefaultCulture"] ?? PtBrKey;
            }
        }

        private static string GetStringValue(string key)
        {
            string value = string.Empty;
            // Upper-casing lets a configured value such as "pt-br" match the upper-case keys
            // above.
            switch (_currentCulture.ToUpper())
            {
            }
            return value;
        }
    }
}
