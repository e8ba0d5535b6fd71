/*
 * Gzip-compresses the incoming document text and hands it on as Base64. Execute parses the
 * component's XML settings, compresses the input document, and replaces the bag's output process
 * with one holding the result. Any failure is recorded on the bag instead of being thrown.
 */
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Exception;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Component.Compress.Model;
using System.Diagnostics.CodeAnalysis;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using torrelio.MicroFlow.Model.Database.VO;

namespace torrelio.MicroFlow.Component.Compress
{
    public class Process : IComponent
    {
        [ExcludeFromCodeCoverage]
        public String GetComponentName()
        {
            return "COMPRESS";
        }

        [ExcludeFromCodeCoverage]
        public String GetComponentSample()
        {
            return "<CompressVO></CompressVO>";
        }


        public void Execute(ComponentBag bag)
        {
            try
            {
                // Malformed settings XML throws here, so nothing is compressed.
                CompressVO compressVO = XmlHelper.XmlDeserialize<CompressVO>(bag.ComponentConfig.ComponentData.ToString());
                String result = this.Compress(bag.InputProcess.Document);

                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = result;
            }
            catch (Exception e)
            {
                // Errors are flagged on the bag, not rethrown; a failure before the new output
                // process is assigned leaves the output untouched.
                bag.HasErrors = true;
                bag.Exception = e;
            }
        }

        public String Compress(String stringToCompress)
        {
            // A null input makes GetBytes throw, which Execute reports through the bag.
            Byte[] result = Encoding.UTF8.GetBytes(stringToCompress);
            MemoryStream memoryStreamDecompressed = new MemoryStream(result);
            MemoryStream memoryStreamCompressed = new MemoryStream();
            // Disposing the gzip stream flushes its final block and trailer before the buffer is
            // read; ToArray still works after the memory stream is closed.
            using (GZipStream gZipStream = new GZipStream(memoryStreamCompressed, CompressionMode.Compress))
            {
                memoryStreamDecompressed.CopyTo(gZipStream);
            }
            byte[] compressedData = memoryStreamCompressed.ToArray();
            // Base64 turns the binary gzip bytes into text for the string Document; every 3 bytes
            // become 4 characters.
            return Convert.ToBase64String(compressedData);
        }
    }
}
