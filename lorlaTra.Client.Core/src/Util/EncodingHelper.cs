/*
 * Resolves Encoding objects from a configured name, detects the encoding of raw bytes with the Ude
 * charset detector, and re-encodes bytes between two encodings into a string. Name resolution
 * tests lower-cased forms of the name in a fixed order, returns the first hit, and falls back to
 * Encoding.Default.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace lorlaTra.Client.Core.Util
{
    public static class EncodingHelper
    {
        #region // PUBLIC

        public static Encoding GetEncoding(string encoding, bool forceEncode = false)
        {
            // A null name throws NullReferenceException; matching ignores case, and for the utf
            // forms also ignores dashes, so "UTF-8" and "utf8" are equal.
            if (encoding.ToLower().Contains("16be"))
            {
                return Encoding.BigEndianUnicode;
            }

            if (encoding.ToLower().Equals("1252"))
            {
                return Encoding.GetEncoding("iso8859-1");
            }

            if (encoding.ToLower().Replace("-", string.Empty).Equals("utf16"))
            {
                return Encoding.Unicode;
            }

            if (encoding.ToLower().Replace("-", string.Empty).Equals("utf32"))
            {
                return Encoding.UTF32;
            }

            if (encoding.ToLower().Replace("-", string.Empty).Equals("utf8"))
            {
                // forceEncode becomes UTF8Encoding's flag for emitting a byte-order mark, so true
                // makes GetPreamble return the UTF-8 BOM.
                return new UTF8Encoding(forceEncode);
            }

            if (encoding.ToLower().Equals("ascii"))
            {
                return Encoding.ASCII;
            }

            // The exact ibm names below map to fixed code pages and must stay ahead of the generic
            // ibm branch, which would return Encoding.Default for them because they have no
            // underscore.
            if (encoding.ToLower().Equals("ibm273"))
            {
                return Encoding.GetEncoding(20273);
            }

            if (encoding.ToLower().Equals("ibm277"))
            {
                return Encoding.GetEncoding(20277);
            }

            if (encoding.ToLower().Equals("ibm278"))
            {
                return Encoding.GetEncoding(20278);
            }

            if (encoding.ToLower().Equals("ibm280"))
            {
                return Encoding.GetEncoding(20280);
            }

            if (encoding.ToLower().Equals("ibm284"))
            {
                return Encoding.GetEncoding(20284);
            }

            if (encoding.ToLower().Equals("ibm285"))
            {
                return Encoding.GetEncoding(20285);
            }

            if (encoding.ToLower().Equals("ibm297"))
            {
                return Encoding.GetEncoding(20297);
            }

            if (encoding.ToLower().Equals("ibm871"))
            {
                return Encoding.GetEncoding(20871);
            }

            // Any name containing iso8859 once dashes are removed, for example "ISO-8859-15",
            // returns the iso8859-1 encoding.
            if (encoding.ToLower().Replace("-", string.Empty).Contains("iso8859"))
            {
                return Encoding.GetEncoding("iso8859-1");
            }

            if (encoding.ToLower().Equals("unicode"))
            {
                return Encoding.Unicode;
            }

            // Generic IBM names are read as "ibm_<codepage>": "IBM_500" splits to code page 500;
            // no underscore, a non-numeric part, or a code page the platform lacks ends in
            // Encoding.Default.
            if (encoding.ToLower().Contains("ibm"))
            {
                try
                {
                    var valuesEncoding = encoding.Split('_');
                    var hasCodePageEncoding = valuesEncoding.Count() > 1;

                    if (hasCodePageEncoding)
                    {
                        var codePageEncoding = Convert.ToInt32(valuesEncoding[1]);
                        return GetIbmEncoding(codePageEncoding);
                    }
                }
                catch (Exception)
                {
                    return Encoding.Default;
                }

                return Encoding.Default;
            }

            return Encoding.Default;
        }

        private static Encoding GetIbmEncoding(int code)
        {
            Encoding encoding = Encoding.GetEncoding(code);
            return encoding;
        }

        /// <summary>
        /// Returns the encoding named by the detector's charset, or null when the detector cannot
        /// decide, which callers must handle.
        /// </summary>
        public static Encoding GetUdeEncoding(byte[] content)
        {
            using (var ms = new MemoryStream(content))
            {
                var charsetDetector = new Ude.CharsetDetector();
                charsetDetector.Feed(ms);
                charsetDetector.DataEnd();
                if (charsetDetector.Charset != null)
                {
                    return Encoding.GetEncoding(charsetDetector.Charset);
                }
            }

            return null;
        }

        /// <summary>
        /// Encoding.Convert re-encodes the bytes into dstEncoding, which then decodes them;
        /// unrepresentable characters become its fallback replacement.
        /// </summary>
        public static string ConvertEncoding(Encoding srcEncoding, Encoding dstEncoding, byte[] content)
        {
            var finalContet = dstEncoding.GetString(Encoding.Convert(srcEncoding, dstEncoding, content));
            return finalContet;
        }

        #endregion
    }
}
