/*
 * Keeps appSettings key/value pairs in a per-thread buffer and later writes them into the
 * application configuration file in one pass. WriteMemory adds or overwrites an entry, ReadMemory
 * looks one up, and ClearMemory drops all entries without writing them. RefreshMemory passes each
 * buffered pair to WriteAppSetting, saves the last Configuration it returns, reloads the
 * appSettings section and empties the buffer. The buffer is per thread, so a flush only sees
 * values written on the same thread.
 */
using System.Collections.Generic;
using System.Configuration;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    public static class AppConfigurationHelper
    {
        #region (fields/attributes) private/protected

        /// <summary>
        /// Each thread sees its own dictionary, which starts as null on every thread until
        /// WriteMemory runs there.
        /// </summary>
        [System.ThreadStatic]
        private static Dictionary<string, string> _keys;

        #endregion

        #region (function/method) RefreshMemory

        public static void RefreshMemory()
        {
            if (_keys == null)
            {
                return;
            }

            Configuration configuration = null;

            foreach (var keyValue in _keys)
            {
                // Only the Configuration returned by the last call is kept, and it is saved once
                // after the loop.
                configuration = keyValue.Key.WriteAppSetting(keyValue.Value, null, false);
            }

            // Stays null when the buffer is empty, so nothing is saved or reloaded.
            if (configuration != null)
            {
                configuration.Save();
                // Makes later ConfigurationManager reads of appSettings load the saved file rather
                // than the cached section.
                ConfigurationManager.RefreshSection("appSettings");
            }

            // Emptied after the flush so the same entries are not written again on the next
            // refresh.
            _keys.Clear();
        }

        #endregion

        #region (function/method) ClearMemory

        public static void ClearMemory()
        {
            _keys?.Clear();
        }

        #endregion

        #region (function/method) WriteMemory

        /// <summary>
        /// Creates the buffer on first use; a repeated key replaces the earlier value instead of
        /// throwing.
        /// </summary>
        public static void WriteMemory(string key, string value)
        {
            if (_keys == null)
            {
                _keys = new Dictionary<string, string>();
            }

            if (_keys.ContainsKey(key))
            {
                _keys[key] = value;
                return;
            }

            _keys.Add(key, value);
        }

        #endregion

        #region (function/method) ReadMemory

        /// <summary>
        /// Returns null both when nothing was buffered on this thread and when the key is absent.
        /// </summary>
        public static string ReadMemory(string key)
        {
            if (_keys == null)
            {
                return null;
            }

            _keys.TryGetValue(key, out var value);
            return value;
        }

        #endregion
    }
}
