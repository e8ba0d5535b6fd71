/*
 * Static helpers for XML serialization to and from strings, for debug logging that skips
 * formatting when debug is off, and for gzip-compressing a string into a stream and reading it
 * back. Compress and Decompress must be given the same encoding for the text to round-trip.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using log4net;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace JalvaTec.Core2.Util
{
    public class UtilityHelper
    {
        public static string XmlSerialization(object obj)
        {
            XmlSerializer s = null;
            StringBuilder sb = null;

            try
            {
                sb = new StringBuilder();

                s = new XmlSerializer(obj.GetType());

                using (XmlWriter writer = XmlTextWriter.Create(sb))
                {
                    s.Serialize(writer, obj);
                    writer.Flush();
                    // The string is taken before the finally block empties the builder, so
                    // clearing it does not affect the result.
                    return sb.ToString();
                }
            }
            finally
            {
                sb.Length = 0;
                sb = null;
                s = null;
            }
        }

        public static object XmlDeserialization(Type tp, string xml)
        {
            XmlSerializer s = null;

            try
            {
                s = new XmlSerializer(tp);

                return s.Deserialize(new StringReader(xml));
            }
            finally
            {
                s = null;
            }
        }

        public static void WriteDebug(ILog log, string message, params object[] parameters)
        {
            // Checking IsDebugEnabled first avoids building the formatted message when debug
            // logging is off.
            if (log.IsDebugEnabled)
                log.DebugFormat(message, parameters);
        }

        public static void WriteDebug(ILog log, string message)
        {
            if (log.IsDebugEnabled)
                log.Debug(message);
        }



        public static void Compress(string str, Encoding encoder, Stream stream)
        {
            // Only Compress falls back to Encoding.Default; Decompress uses its encoder as given.
            if (encoder == null)
                encoder = Encoding.Default;

            byte[] _in = encoder.GetBytes(str.ToCharArray());
            try
            {

                // leaveOpen is true, so the caller's stream stays open. Disposing the GZipStream
                // writes the gzip footer, and the caller must rewind the stream before passing it
                // to Decompress.
                using (GZipStream _out = new GZipStream(stream, CompressionMode.Compress,true))
                    _out.Write(_in, 0, _in.Length);
            }
            finally
            {
                _in = null;
            }
        }
        public static string Decompress(Encoding encoder, Stream toDecompress)
        {
            byte[] buffer = new byte[2048];

            byte[] output = null;
            try
            {

                using (MemoryStream _out = new MemoryStream())
                {
                    // This GZipStream is created without leaveOpen, so disposing it also closes
                    // the input stream.
                    using (GZipStream _in = new GZipStream(toDecompress, CompressionMode.Decompress))
                    {
                        while (true)
                        {
                            // Reads up to 2048 bytes at a time until Read returns 0 at the end of
                            // the compressed data.
                            int size = _in.Read(buffer, 0, buffer.Length);
                            if (size == 0)
                            {
                                break;
                            }
                            _out.Write(buffer, 0, size);
                        }
                    }

                    output = _out.ToArray();

                    string toReturn = encoder.GetString(output);

                    return toReturn;
                }
            }
            finally
            {
                buffer = null;
                output = null;
            }
        }
    }
}
