/*
 * Hashes the ASCII bytes of a string with MD5 and renders the 16-byte digest as text. Each nibble
 * below 10 becomes a decimal digit, and values 10 to 15 become letters counted from a base letter
 * that depends on the type code. A "|" goes between every pair of bytes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class HashValuer
    {
        public static string Generate(string s, int t)
        {
            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            // A type code of 2 counts high nibbles from 'G' and low nibbles from 'C'. Any other
            // value counts them from 'B' and 'N'. Characters outside ASCII become '?' before
            // hashing.
            return GenerateHex(md5Provider.ComputeHash(bytes), t == 2 ? 'G' : 'B', t == 2 ? 'C' : 'N');
        }

        /// <summary>
        /// For a 16-byte digest the result has 32 nibble characters plus 7 separators, 39 in all.
        /// The string is built by repeated concatenation.
        /// </summary>
        private static string GenerateHex(IList<byte> bt, char char1, char char2)
        {
            string result = string.Empty;
            for (int i = 0; i < bt.Count; i++)
            {
                byte currentByte = bt[i];
                int highNibble, lowNibble = currentByte & 15;
                highNibble = currentByte >> 4 & 15;
                if (highNibble > 9)
                {
                    // For example, a high nibble of 11 with base 'G' gives 11 - 10 + 'G' = 'H'.
                    // Low nibbles use the second base in the same way.
                    result += ((char) (highNibble - 10 + char1)).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    result += highNibble.ToString(CultureInfo.InvariantCulture);
                }
                if (lowNibble > 9)
                {
                    result += ((char) (lowNibble - 10 + char2)).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    result += lowNibble.ToString(CultureInfo.InvariantCulture);
                }
                // The separator follows bytes 2, 4, …, 14 but not the last byte, so the output
                // never ends with "|".
                if (i + 1 != bt.Count && (i + 1) % 2 == 0)
                {
                    result += "|";
                }
            }
            return result;
        }
    }
}
