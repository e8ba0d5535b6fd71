/*
 * Provides a mapping function that compresses a string with BZip2 into Base64 text, or reverses
 * that, depending on the second parameter. Execute sends "1" to Compress(string), which encodes
 * the text as UTF-16 and compresses it through the byte overloads. It sends "2" to
 * DeCompress(string) after stripping CDATA markers. Both directions treat text starting with
 * "Qlpo" as already compressed, because the Base64 of a BZip2 stream, which starts with "BZh",
 * begins that way. A leading "{0}" marks compressed content whose bytes are UTF-8 rather than
 * UTF-16.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using lorlaTra.Client.Core.Util;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace lorlaTra.Mapper.Functions
{    
    public class CompressionHelper : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "CompressionHelper"; }
        }

        /// <summary>
        /// As funções do map4connect são divididas em categorias que auxiliam o
        /// mapeador a visualizar melhor quais funções ele pode e deve utilizar.
        /// </summary>
        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        /// <summary>
        /// Nome do fornecedor da biblioteca, também utilizado pelo mapeador.
        /// </summary>
        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }


        public override void MakeSignature()
        {
            SignatureFunction function = new SignatureFunction()
            {
                Description = "Função que compacta ou descompacta string",
                ReturnDescription = "Retorna um valor compactado ou descompactado",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Valor", Description = "Parâmetro com o primeiro valor a ser utilizado", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Tipo", Description = "Comprimir = 1 | Descomprimir = 2", Type = TypeEnum.CapturedValue });

            AddNewSignature(function);
        }


        /// <summary>
        /// Este método será utilizado quando a função for executada pelo motor.
        /// </summary>
        /// <param name="pars">
        /// Array de parâmetros que terá a mesma ordem que foi inserida na chamada da função.
        /// </param>
        /// <returns></returns>
        public override object Execute(object[] pars)
        {
            // Only the exact strings "1" and "2" select an operation. Any other value, such as "3"
            // or " 1", returns an empty string.
            if (String.IsNullOrEmpty(pars[1].ToString()))
                return string.Empty;
            else if (pars[1].ToString() == "1")
                return Compress(pars[0].ToString());

            else if (pars[1].ToString() == "2")
            {
                // Removes every CDATA opener and closer, wherever it appears. A value like
                // "<![CDATA[Qlpo...]]>" therefore reaches DeCompress starting with "Qlpo" and is
                // recognized as compressed.
                string _pearLdPath = pars[0].ToString();
                _pearLdPath = _pearLdPath.Replace("<![CDATA[", "");
                _pearLdPath = _pearLdPath.Replace("]]>", "");
                return DeCompress(_pearLdPath);
            }
            else return string.Empty;

        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }

        public string Compress(string stringToCompress)
        {
            // Input that is already compressed is returned without its "{0}" markers, so it is not
            // compressed a second time.
            if (String.IsNullOrEmpty(stringToCompress))
                return string.Empty;

            else if (stringToCompress.StartsWith("Qlpo")) 
            {
                stringToCompress = stringToCompress.Replace("{0}", "");
                return stringToCompress;
            }

            else
            {            
                byte[] compressedBytes = CompressToByte(stringToCompress);
                string str1 = Convert.ToBase64String(compressedBytes);
                return str1;
            }
        }

        /// <summary>
        /// Closing the BZip2 stream writes its end-of-stream data, so Close must come before
        /// ToArray. MemoryStream.ToArray still returns the bytes after the stream is closed.
        /// </summary>
        public byte[] Compress(byte[] bytesToCompress)
        {
            MemoryStream memoryStream = new MemoryStream();
            Stream s = new BZip2OutputStream(memoryStream);
            s.Write(bytesToCompress, 0, bytesToCompress.Length);
            s.Close();
            return memoryStream.ToArray();
        }

        public byte[] CompressToByte(string stringToCompress)
        {
            // Encoding.Unicode produces UTF-16 bytes. DeCompress uses the same encoding by
            // default, so the round trip gives back the original text.
            byte[] writeData = Encoding.Unicode.GetBytes(stringToCompress);
            return this.Compress(writeData);
        }

        public string DeCompress(string stringToDecompress)
        {

            if (String.IsNullOrEmpty(stringToDecompress))
                return string.Empty; 
            else
            {
                Encoding encoding = Encoding.Unicode;
                string value = string.Empty;

                // The "{0}" prefix selects UTF-8 for decoding. Replace removes every "{0}" in the
                // text, not only the one at the start.
                if (stringToDecompress.StartsWith("{0}"))
                {
                    stringToDecompress = stringToDecompress.Replace("{0}", "");
                    encoding = Encoding.UTF8;
                }
                
                // Text without the "Qlpo" prefix is returned unchanged, so plain "abc" comes back
                // as "abc".
                if (!stringToDecompress.StartsWith("Qlpo"))
                    return stringToDecompress;
                else
                {
                    // Invalid Base64 or a corrupt BZip2 stream does not throw to the engine. The
                    // exception message is returned as the function's result instead.
                    try
                    {
                        byte[] _bytes = Convert.FromBase64String(stringToDecompress.Trim());
                        value = encoding.GetString(DeCompress(_bytes));
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }

                    return value;
                }

            }

                  
        }

        public byte[] DeCompress(byte[] bytesToDecompress)
        {
            // Reads the decompressed data in chunks of up to 4096 bytes until Read returns 0, then
            // returns all accumulated bytes as one array.
            byte[] buffer = new byte[4096];
            Stream s = new BZip2InputStream(new MemoryStream(bytesToDecompress));
            MemoryStream memoryStream = new MemoryStream();
            while (true)
            {
                int size = s.Read(buffer, 0, buffer.Length);
                if (size > 0)
                    memoryStream.Write(buffer, 0, size);
                else
                    break;
            }

            s.Close();
            byte[] byteData = memoryStream.ToArray();
            memoryStream.Close();

            return byteData;
        }
    }
}
