// Stand-in for the torrelio.HB heartbeat client (used by the 055 HEARTBEAT component) and its monitoring server,
// which can't be had: what it is sent is appended to heartbeat.log in the program's folder.
using System;
using System.IO;
using torrelio.HB.Core.Model;

namespace torrelio.HB.Core.Model
{
    public enum MessageSeverity
    {
        Low,
        Normal,
        High,
        Critical
    }
}

namespace torrelio.HB
{
    public class Heartbeat
    {
        private static readonly Heartbeat _instance = new Heartbeat();

        public static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "heartbeat.log");

        public static Heartbeat Instance
        {
            get { return _instance; }
        }

        public void SendCounter(string counter)
        {
            Write("Counter", counter);
        }

        public void SendMessage(string message, MessageSeverity severity)
        {
            Write(severity.ToString(), message);
        }

        private static void Write(string kind, string content)
        {
            lock (_instance)
                File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, kind, content, Environment.NewLine));
        }
    }
}
