using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text.RegularExpressions;

namespace ObvoNo.ConnectUs.Core
{
    /// <summary>
    /// App settings (appSettings of the application's configuration file) read and written by key,
    /// and the keys written into configuration text as ${key}.
    /// </summary>
    public static class InterfaceStringExtensions
    {
        private static readonly Regex AppConfigurationKeyRegex = new Regex(@"\$\{([^}]+)\}", RegexOptions.Compiled);

        private static System.Configuration.Configuration _configuration;

        public static string ReadAppSetting(this string key, string defaultValue = null)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        /// <summary>
        /// Sets the key in the configuration of the executable (exePath null: this application) and
        /// saves it when save is true. Writes that are not saved accumulate in the same returned
        /// Configuration until it is saved.
        /// </summary>
        public static System.Configuration.Configuration WriteAppSetting(this string key, string value, string exePath, bool save)
        {
            if (exePath != null)
            {
                _configuration = ConfigurationManager.OpenExeConfiguration(exePath);
            }
            else if (_configuration == null)
            {
                _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }

            var configuration = _configuration;
            var settings = configuration.AppSettings.Settings;

            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }

            if (save)
            {
                configuration.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }

            return configuration;
        }

        /// <summary>
        /// The keys named in the text as ${key}, each once.
        /// </summary>
        public static List<string> GetAppConfigurationKeys(this string text)
        {
            var keys = new List<string>();

            if (string.IsNullOrEmpty(text))
            {
                return keys;
            }

            foreach (Match match in AppConfigurationKeyRegex.Matches(text))
            {
                var key = match.Groups[1].Value;

                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            return keys;
        }

        /// <summary>
        /// The form of the key as it is written in configuration text.
        /// </summary>
        public static string GetAppConfigurationKey(this string key)
        {
            return "${" + key + "}";
        }
    }
}
