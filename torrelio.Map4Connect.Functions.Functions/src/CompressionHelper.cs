/*
 * Turns text into a Base64 string of BZip2-compressed UTF-16 bytes, and back again. Execute
 * chooses the direction from the second argument: "1" compresses, and any other value removes
 * CDATA markers and decompresses. Both string methods treat the text prefix "Qlpo" as the sign of
 * an already compressed value. Compressing such input again returns it as is, and decompressing
 * input without the prefix returns it unchanged. A "{0}" prefix on compressed input switches
 * decoding from UTF-16 to UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class CompressionHelper : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "CompressionHelper";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Compacta ou descompacta uma string";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna um valor compactado ou descompactado";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Conteúdo",
                                                                                             Description = "Conteúdo a ser comprimido ou descomprimido",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Tipo",
                                                                                             Description = "Comprimir = 1 | Descomprimir = 2",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            var value = pars[0].ToString();
            var compactar = pars[1].ToString();

            if (compactar == "1") return Compress(value);

            // Removes every CDATA opening and closing marker anywhere in the value, so output of
            // CDataString can be fed here directly.
            value = value.Replace("<![CDATA[", "").Replace("]]>", "");

            return DeCompress(value);
        }

        public string Compress(string stringToCompress)
        {
            if (string.IsNullOrEmpty(stringToCompress)) return string.Empty;
            // Input that already carries the compressed prefix is not compressed twice. Only its
            // "{0}" markers are removed, so a later DeCompress decodes it as UTF-16 rather than
            // UTF-8.
            if (stringToCompress.StartsWith("Qlpo"))
            {
                stringToCompress = stringToCompress.Replace("{0}", "");
                return stringToCompress;
            }

            var compressedBytes = CompressToByte(stringToCompress);
            var compressedBase64 = Convert.ToBase64String(compressedBytes);
            return compressedBase64;
        }

        public byte[] Compress(byte[] bytesToCompress)
        {
            var memoryStream = new MemoryStream();
            // Closing the BZip2 stream flushes the final compressed block. ToArray is read after
            // that, which MemoryStream still allows once it is closed.
            Stream s = new BZip2OutputStream(memoryStream);
            s.Write(bytesToCompress, 0, bytesToCompress.Length);
            s.Close();
            return memoryStream.ToArray();
        }

        public byte[] CompressToByte(string stringToCompress)
        {
            // Encoding.Unicode is UTF-16 little-endian, with two bytes per code unit. DeCompress
            // therefore decodes with the same encoding unless the value is marked with "{0}".
            var b = Encoding.Unicode.GetBytes(stringToCompress);
            return Compress(b);
        }

        public string DeCompress(string stringToDecompress)
        {
            if (string.IsNullOrEmpty(stringToDecompress)) return string.Empty;

            var enc = Encoding.Unicode;
            // The "{0}" marker is removed wherever it occurs, not only at the start, and the bytes
            // are then read as UTF-8.
            if (stringToDecompress.StartsWith("{0}"))
            {
                stringToDecompress = stringToDecompress.Replace("{0}", "");
                enc = Encoding.UTF8;
            }

            // Text that is not in compressed form passes through unchanged, so plain values can go
            // through the decompress path.
            if (!stringToDecompress.StartsWith("Qlpo")) return stringToDecompress;

            try
            {
                var decodedBytes = Convert.FromBase64String(stringToDecompress.Trim());
                var uncompressedBytes = DeCompress(decodedBytes);
                var uncompressedString = enc.GetString(uncompressedBytes);
                return uncompressedString;
            }
            catch (Exception e)
            {
                // Errors from Base64 decoding, BZip2 or text decoding are not thrown. The
                // exception message is returned in place of the content, so callers cannot tell it
                // apart from real output by its type.
                return e.Message;
            }
        }

        public byte[] DeCompress(byte[] bytesToDecompress)
        {
            // Reads in 4096-byte chunks and appends each one until Read returns 0, since the
            // decompressed size is not known in advance.
            var writeData = new byte[4096];
            Stream s2 = new BZip2InputStream(new MemoryStream(bytesToDecompress));
            var memoryStream = new MemoryStream();
            while (true)
            {
                var size = s2.Read(writeData, 0, writeData.Length);
                if (size > 0)
                {
                    memoryStream.Write(writeData, 0, size);
                }
                else
                {
                    break;
                }
            }
            s2.Close();

            var rbytes = memoryStream.ToArray();
            memoryStream.Close();

            return rbytes;
        }
    }
}
