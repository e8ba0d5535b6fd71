/*
 * Holds per-file log trace state: whether tracing applies, its identifier, the file name and
 * content, the destination and any error text.
 */
using System;

namespace lorlaTra.Client.Interface.Model.LogTrace
{
    public class LogTraceData
    {
        public bool IsLogTrace { get; set; }
        public Guid LogTraceIdentifier { get; set; }
        public string IdentifierFile { get; set; }
        public string Contents { get; set; }
        public string Destiny { get; set; }
        public string MessageException { get; set; }
    }
}
