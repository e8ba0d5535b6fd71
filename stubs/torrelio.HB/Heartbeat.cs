// Stand-in for the torrelio.HB heartbeat client (used by the 055 HEARTBEAT component) and its monitoring server,
// which can't be had: what it is sent is written to the log4net logger "torrelio.HB".
using log4net;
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
        private static readonly ILog Log = LogManager.GetLogger(typeof(Heartbeat).Assembly, "torrelio.HB");

        public static Heartbeat Instance
        {
            get { return _instance; }
        }

        public void SendCounter(string counter)
        {
            Log.Info("Heartbeat counter: " + counter);
        }

        public void SendMessage(string message, MessageSeverity severity)
        {
            Log.Info(string.Format("Heartbeat message [{0}]: {1}", severity, message));
        }
    }
}
