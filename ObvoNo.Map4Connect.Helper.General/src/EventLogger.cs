using System;

namespace ObvoNo.Map4Connect.Helper.General
{
    /// <summary>
    /// Error log of the helpers and the context. The Windows event log is absent here, so the
    /// entries go to the standard error stream, tagged with the source.
    /// </summary>
    public class EventLogger
    {
        private readonly string _source;

        public EventLogger(string source)
        {
            _source = string.IsNullOrEmpty(source) ? "Map4Connect" : source;
        }

        public void Error(string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} ERROR [{1}] {2}", DateTime.Now, _source, message);
        }
    }
}
