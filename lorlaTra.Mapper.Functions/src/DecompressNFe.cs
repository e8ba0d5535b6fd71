/*
 * Exposes a mapper function that turns Base64 text of BZip2-compressed data back into a string.
 * The string DeCompress picks the text encoding from an optional '{0}' marker and returns
 * unchanged any input without the expected Base64 prefix. Otherwise it passes the decoded bytes to
 * the byte-array DeCompress, which drains a BZip2InputStream into memory.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.IO;
    using System.Text;

    using ICSharpCode.SharpZipLib.BZip2;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class DecompressNFe : FunctionMember
    {
        public override string Name
        {
            get { return "DecompressNFe"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {

            //Defina informações da função
            var signature = new SignatureFunction
            {
                Description = "Função que descompacta dados de NFe",
                ReturnDescription = "Retorna um valor descompactado",
                ReturnType = TypeEnum.String
            };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor1", Description = "Parâmetro com o conteúdo a ser descompactado", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // Empty input returns an empty string, while a null parameter throws
            // NullReferenceException at ToString.
            if (String.IsNullOrEmpty(pars[0].ToString()))
                return String.Empty;

            var decompact = DeCompress(pars[0].ToString());
            return decompact;
        }

        public override void Dispose()
        {
            
        }

        public static string DeCompress(string stringToDecompress)
        {
            if (string.IsNullOrEmpty(stringToDecompress))
                return string.Empty;

            Encoding defineEncoding = null;
            // A leading '{0}' marker selects UTF-8 for the decompressed bytes; without it they are
            // read as UTF-16 little-endian.
            if (stringToDecompress.StartsWith("{0}"))
            {
                defineEncoding = new UTF8Encoding(true);
                // Replace removes every '{0}' in the text, not only the leading marker.
                stringToDecompress = stringToDecompress.Replace("{0}", "");
            }
            else
                defineEncoding = Encoding.Unicode;

            // Only text that starts with this prefix, checked after the marker is removed, is
            // treated as compressed; anything else is returned as it is.
            if (!stringToDecompress.StartsWith("Qlpo"))
                return stringToDecompress;

            string stringDecompressed;
            try
            {
                byte[] inputByteArray = Convert.FromBase64String(stringToDecompress.Trim());
                stringDecompressed = defineEncoding.GetString(DeCompress(inputByteArray));
            }
            catch (NullReferenceException exception)
            {
                return exception.Message;
            }
            return stringDecompressed;
        }

        public static byte[] DeCompress(byte[] bytesToDecompress)
        {
            // Output is copied in chunks of at most 4096 bytes until Read returns 0. For 10000
            // decompressed bytes that is typically 4096, 4096, 1808 and then 0.
            byte[] writeData = new byte[4096];
            Stream s2 = new BZip2InputStream(new MemoryStream(bytesToDecompress));

            MemoryStream outStream = new MemoryStream();
            while (true)
            {
                int size = s2.Read(writeData, 0, writeData.Length);
                if (size > 0)
                {
                    outStream.Write(writeData, 0, size);
                }
                else
                {
                    break;
                }
            }
            s2.Close();
            var ret = outStream.ToArray();
            outStream.Close();
            return ret;
        }

    }
}
