using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WriteCryptographyToTextFile
{
    /// <summary>
    /// Classe responsavel por realizar a criptografia e descriptografia de informações
    /// </summary>
    public class CryptographyHelper
    {
        private readonly SymmetricAlgorithm _symmetricAlgorithm = new RijndaelManaged();
        private string _strChaveVI = "REPLACE_WITH_IV_";
        private string _key = "REPLACE_WITH_KEY";

        /// <summary>
        /// Encripta uma string recebida pelo método.
        /// </summary>
        /// <param name="value">A string que será criptografada.</param>
        /// <param name="key">A chave utilizada para criptografar a string.</param>
        /// <returns>Texto criptografado</returns>
        public string Encrypt(string value, string key = null)
        {
            // A non-empty key replaces _key for this call and all later Encrypt and Decrypt calls.
            // Its UTF-8 bytes must be 16, 24 or 32 long, or the call throws.
            if (!string.IsNullOrEmpty(key)) _key = key;
            ICryptoTransform enc = _symmetricAlgorithm.CreateEncryptor(Encoding.UTF8.GetBytes(_key), 
                Encoding.UTF8.GetBytes(_strChaveVI));
            UTF8Encoding utf8Encoding = new UTF8Encoding();
            byte[] bytes = utf8Encoding.GetBytes(value);
            byte[] encrypted = Operation(enc, bytes);
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Desincripta uma string recebida pelo método.
        /// </summary>
        /// <param name="value">A string que será descriptografada.</param>
        /// <param name="key">A chave utilizada para descriptografar a string.</param>
        /// <returns>Texto descriptografado</returns>
        public string Decrypt(string value, string key = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(key)) _key = key;
                ICryptoTransform desc = _symmetricAlgorithm.CreateDecryptor(Encoding.UTF8.GetBytes(_key),
                    Encoding.UTF8.GetBytes(_strChaveVI));
                byte[] valueDecoded = Convert.FromBase64String(value);
                byte[] descripted = Operation(desc, valueDecoded);
                UTF8Encoding utf8Encoding = new UTF8Encoding();
                return utf8Encoding.GetString(descripted);
            }
            catch (Exception)
            {
                // Any failure, such as bad Base64, a wrong key or bad padding, returns the input
                // unchanged. Callers cannot tell a failed decryption from plain text.
                return value;
            }
        }

        private byte[] Operation(ICryptoTransform op, byte[] input)
        {
            MemoryStream memory = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memory, op, CryptoStreamMode.Write);
            cryptoStream.Write(input, 0, input.Length);
            // Close flushes the final padded block. ToArray must come after it, or the last block
            // is missing.
            cryptoStream.Close();
            return memory.ToArray();
        }

    }
}
