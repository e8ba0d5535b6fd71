/*
 * Names three compression formats, which take the implicit values 0, 1 and 2.
 */
using System.IO.Compression;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    public enum CompressionType
    {
        GZip,
        BZip2,
        Zip
    }
}
