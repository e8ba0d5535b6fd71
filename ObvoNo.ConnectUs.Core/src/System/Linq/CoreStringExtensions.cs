/*
 * String helpers: ValidateRegex tells whether a pattern parses as a regular expression, and
 * RelativePath drops every bracketed segment from a path.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Linq
{
    public static class CoreStringExtensions
    {
        public static bool ValidateRegex(this string pattern)
        {
            // Null or empty counts as invalid, even though an empty pattern would parse.
            if (string.IsNullOrEmpty(pattern))
            {
                return false;
            }
            try
            {
                // Matching an empty input only forces the pattern to be parsed.
                Regex.Match(string.Empty, pattern);
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        public static string RelativePath(this string absolutePath)
        {
            if (absolutePath == null)
                return null;

            string primary = absolutePath;
            int valueStart = primary.IndexOf('[');
            while (valueStart > -1)
            {
                // An unclosed '[' makes IndexOf return -1, so valueEnd becomes 0 and the rest is
                // kept as it is.
                int valueEnd = primary.IndexOf(']', valueStart) + 1;
                if (valueEnd == 0)
                    break;
                // Cuts from '[' through ']' inclusive; 'a[1]/b' has valueStart 1 and valueEnd 4,
                // giving 'a' plus '/b'.
                primary = new StringBuilder(primary.Substring(0, valueStart)).Append(primary.Substring(valueEnd, primary.Length - valueEnd)).ToString();
                // The search resumes at valueStart, where the text after the cut now starts.
                valueStart = primary.IndexOf('[',valueStart);
            }
            
            return primary;
        }
    }
}
