/*
 * Compress turns UTF-8 text into GZip bytes and then into Base64; DeCompress undoes both steps, so
 * it reads back output from Compress.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    /// <summary>
    /// GZip compression of text, carried as base64 (used before encryption of stored content).
    /// </summary>
    public static class CompressionHelper
    {
        public static string Compress(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            var memory = new MemoryStream();
            // The GZip stream must be disposed before ToArray, since disposing writes the last
            // block and the trailer; ToArray still works on the closed MemoryStream.
            using (var gzip = new GZipStream(memory, CompressionMode.Compress))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(memory.ToArray());
        }

        public static string DeCompress(string value)
        {
            // Input that isn't Base64 throws FormatException; Base64 that isn't GZip data fails
            // when it is read.
            using (var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(value)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
