namespace ObvoNo.Linq
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    ///   The string extensions.
    /// </summary>
    public static class StringExtensions
    {
        #region Methods

        /// <summary>
        /// The validate regex.
        /// </summary>
        /// <param name="pattern">
        /// The pattern.
        /// </param>
        /// <returns>
        /// The validate regex.
        /// </returns>
        public static bool ValidateRegex(this string pattern)
        {
            // A null or empty pattern is reported as invalid here, even though the Regex class
            // itself would accept an empty pattern.
            if (string.IsNullOrEmpty(pattern))
            {
                return false;
            }

            try
            {
                // Matching against an empty input only forces the pattern to compile. The Regex
                // class throws ArgumentException on bad syntax, and that is the only outcome this
                // method checks.
                Regex.Match(string.Empty, pattern);
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The relative path.
        /// </summary>
        /// <param name="absolutePath">
        /// The absolute path.
        /// </param>
        /// <returns>
        /// The relative path.
        /// </returns>
        public static string RelativePath(this string absolutePath)
        {
            if (absolutePath == null)
            {
                return null;
            }

            var result = absolutePath;

            // Strips every bracketed part, so a path like "a[1]/b[2]" becomes "a/b".
            var startIndex = result.IndexOf('[');

            while (startIndex > -1)
            {
                // IndexOf returns -1 when no ']' follows, so endIndex becomes 0. The rest of the
                // string is then kept as it is.
                var endIndex = result.IndexOf(']', startIndex) + 1;
                if (endIndex == 0)
                {
                    break;
                }

                result = new StringBuilder(result.Substring(0, startIndex)).Append(result.Substring(endIndex, result.Length - endIndex))
                   .ToString();

                // The search resumes at the same index, because the removed part is now gone and
                // the next character has moved into that position.
                startIndex = result.IndexOf('[', startIndex);
            }

            return result;
        }

        #endregion
    }
}
