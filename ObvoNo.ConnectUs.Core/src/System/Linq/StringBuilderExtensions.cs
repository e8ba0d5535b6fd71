/*
 * StringBuilder helpers: IndexOf scans characters in place, EndsWith copies only the tail, and
 * Split goes through string.Split.
 */
using System;
using System.Text;

namespace System.Linq
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Encontra a primeira ocorrência de uma string em um StringBuilder
        /// </summary>
        /// <param name="stringBuilder">StringBuilder current</param>
        /// <param name="value">Valor a ser culcudado</param>
        /// <returns>Posição do valor encontrado</returns>
        public static int IndexOf(this StringBuilder stringBuilder, string value)
        {
            if (stringBuilder == null)
            {
                throw new ArgumentNullException("stringBuilder");
            }

            // An empty value matches at once, giving 0 for a non-empty builder and -1 for an empty
            // one.
            if (value == null)
            {
                value = string.Empty;
            }

            for (int index = 0; index < stringBuilder.Length; index++)
            {
                int innerIndex = 0;
                // Tries each start index in turn, so the work can reach builder length times value
                // length.
                while (innerIndex < value.Length && index + innerIndex < stringBuilder.Length &&
                       stringBuilder[index + innerIndex] == value[innerIndex])
                {
                    innerIndex++;
                }

                // Only a full match leaves innerIndex at value's length; in 'abcabd', 'abd' stops
                // at 2 from index 0 and matches from index 3.
                if (innerIndex == value.Length)
                {
                    return index;
                }
            }

            return -1;
        }

        public static bool EndsWith(this StringBuilder builder, char valueToCompare)
        {
            if (builder.Length < 1)
            {
                return false;
            }

            return builder.ToString(builder.Length - 1, 1)[0].Equals(valueToCompare);
        }

        public static bool EndsWith(this StringBuilder builder, string valueToCompare, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            // The comparison ignores case unless told otherwise, and a null valueToCompare throws
            // unless the builder is empty.
            if (builder.Length < 1 || builder.Length < valueToCompare.Length)
            {
                return false;
            }

            return builder.ToString(builder.Length - valueToCompare.Length, valueToCompare.Length).Equals(valueToCompare, comparison);
        }

        public static string[] Split(this StringBuilder builder, char valueToSplit)
        {
            if (builder.Length < 1)
            {
                // Unlike string.Split, which returns one empty element for an empty string, this
                // gives an empty array.
                return new string[0];
            }

            return builder.ToString().Split(valueToSplit);
        }
    }
}
