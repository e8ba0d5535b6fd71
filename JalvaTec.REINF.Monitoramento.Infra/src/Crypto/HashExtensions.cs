using System;
using System.Security.Cryptography;
using System.Text;

namespace JalvaTec.REINF.Monitoramento.Infra.Crypto
{
    public static class HashExtensions
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text as Base64; the same text always gives the same hash, so it can be compared in queries.
        /// </summary>
        public static string GenerateHash(this string value)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(value)));
        }
    }
}
