using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// Encrypts and decrypts the stored values ("M4C" content, passwords, project file) with the
    /// same scheme as the Map4Connect helpers (046), so content stored by either reads in both.
    /// </summary>
    public static class CryptographyHelper
    {
        private const string StrChaveVI = "REPLACE_WITH_IV_";
        private const string Key = "REPLACE_WITH_KEY";

        public static string Encrypt(string value)
        {
            using (var symmetricAlgorithm = new RijndaelManaged())
            {
                ICryptoTransform enc = symmetricAlgorithm.CreateEncryptor(Encoding.UTF8.GetBytes(Key), Encoding.UTF8.GetBytes(StrChaveVI));
                return Convert.ToBase64String(Operation(enc, Encoding.UTF8.GetBytes(value)));
            }
        }

        /// <summary>
        /// Returns the value unchanged when it can't be decrypted.
        /// </summary>
        public static string Decrypt(string value)
        {
            try
            {
                using (var symmetricAlgorithm = new RijndaelManaged())
                {
                    ICryptoTransform desc = symmetricAlgorithm.CreateDecryptor(Encoding.UTF8.GetBytes(Key), Encoding.UTF8.GetBytes(StrChaveVI));
                    return Encoding.UTF8.GetString(Operation(desc, Convert.FromBase64String(value)));
                }
            }
            catch (Exception)
            {
                return value;
            }
        }

        private static byte[] Operation(ICryptoTransform op, byte[] input)
        {
            var memory = new MemoryStream();
            using (var cryptoStream = new CryptoStream(memory, op, CryptoStreamMode.Write))
            {
                cryptoStream.Write(input, 0, input.Length);
            }
            return memory.ToArray();
        }
    }
}
