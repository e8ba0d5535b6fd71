using System;
using System.Text;

namespace System.Linq
{
    /// <summary>
    /// Strings are immutable, so each Append returns a new string; the caller must use the return
    /// value, because assigning to currentValue inside the method has no effect outside it.
    /// </summary>
    internal static class StringExtensions
    {
        internal static string Append(this string currentValue, string value)
        {
            return currentValue = currentValue + value;
        }

        internal static string Append(this string currentValue, char value)
        {
            return currentValue = currentValue + value;
        }

        internal static string AppendLine(this string currentValue)
        {
            return currentValue = currentValue + Environment.NewLine;
        }

        /// <summary>
        /// A null char adds nothing, which lets an optional delimiter be passed straight through.
        /// </summary>
        internal static string Append(this string currentValue, Nullable<char> value)
        {
            if (!value.HasValue)
            {
                return currentValue;
            }
            return currentValue = currentValue + value;
        }
    }

    /// <summary>
    /// StringBuilder extension methods
    /// </summary>
    /// <see href="http://stackoverflow.com/questions/6293655/implementing-stringbuilder-endswith-and-equals-methods"/>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Returns the index of specified string value in the current System.Text.StringBuilder object.
        /// </summary>
        /// <param name="stringBuilder">Instance of StringBuilder.</param>
        /// <param name="value">The string to seek.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the stringBuilder is null.
        /// </exception>
        public static int IndexOf(this StringBuilder stringBuilder, string value)
        {
            // Ordinal, case-sensitive linear search that gives the first match's start index, or
            // -1 if there is none.
            if (stringBuilder == null)
            {
                throw new ArgumentNullException("stringBuilder");
            }

            // A null value is treated as empty, which matches at index 0 whenever the builder is
            // not empty; an empty builder still returns -1.
            if (value == null)
            {
                value = string.Empty;
            }

            for (int i = 0; i < stringBuilder.Length; i++)
            {
                int j = 0;
                // The bounds check on i + j stops a partial match at the end of the builder from
                // reading past its length.
                while ((j < value.Length) && ((i + j) < stringBuilder.Length) && (stringBuilder[i + j] == value[j]))
                {
                    j++;
                }

                if (j == value.Length)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Determines whether the end of the current string builder value 
        /// matches the specified <see cref="valueToCompare"/> value.
        /// </summary>
        /// <param name="builder">The StringBuilder instance extension.</param>
        /// <param name="valueToCompare">The value to compare.</param>
        /// <param name="comparison">The type of comparison to perform.</param>
        /// <returns>True if the StringBuilder string equals; otherwise, False.</returns>
        public static bool EndsWith(this StringBuilder builder, string valueToCompare, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            // Defaults to a case-insensitive comparison, unlike IndexOf. Throws if valueToCompare
            // is null.
            if (builder.Length < 1 || builder.Length < valueToCompare.Length)
            {
                return false;
            }

            // Copies only the tail, so the whole builder is not turned into a string.
            var extractedString = builder.ToString(builder.Length - valueToCompare.Length, valueToCompare.Length);

            return extractedString.Equals(valueToCompare, comparison);
        }

        /// <summary>
        /// Determines whether the end of the current string builder value 
        /// matches the specified character.
        /// </summary>
        /// <param name="builder">The StringBuilder instance extension.</param>
        /// <param name="valueToCompare">The value to compare.</param>
        /// <returns>True if the builder string equals; otherwise, False.</returns>
        public static bool EndsWith(this StringBuilder builder, char valueToCompare)
        {
            if (builder.Length < 1)
            {
                return false;
            }

            var extractedString = builder.ToString(builder.Length - 1, 1);

            return extractedString[0].Equals(valueToCompare);
        }

        /// <summary>
        /// Splits a <see cref="builder"/> value to a string[].
        /// </summary>
        /// <param name="builder">The StringBuilder instance extension.</param>
        /// <param name="valueToSplit">The character to split.</param>
        /// <return>The values successfully splitted.</return>
        public static string[] Split(this StringBuilder builder, char valueToSplit)
        {
            // An empty builder gives an empty array, while string.Split on "" would give an array
            // holding one empty string.
            if (builder.Length < 1)
            {
                return new string[0];
            }

            var toBeSplitted = builder.ToString();

            return toBeSplitted.Split(valueToSplit);
        }
    }
}
