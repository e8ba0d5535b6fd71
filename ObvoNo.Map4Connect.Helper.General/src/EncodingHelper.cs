/*
 * Looks up text encodings by name and decodes base64 payloads with the system default encoding.
 */
using System;
using System.Text;

namespace ObvoNo.Map4Connect.Helper.General
{
    public static class EncodingHelper
    {
        /// <summary>
        /// Unknown names fall back to the default encoding.
        /// </summary>
        public static Encoding GetEncoding(string encodingName)
        {
            try
            {
                return Encoding.GetEncoding(encodingName);
            }
            catch (ArgumentException)
            {
                // A null name raises ArgumentNullException, which derives from ArgumentException,
                // so it falls back to the default encoding too.
                return Encoding.Default;
            }
        }

        public static string DecodeFrom64ToString(string encodedData)
        {
            return Encoding.Default.GetString(Convert.FromBase64String(encodedData));
        }
    }
}
