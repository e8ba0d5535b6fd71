// Stand-in for the torrelio.Heartbeat client (the same heartbeat client as torrelio.HB, under the namespace the
// lorlaTra client 062 uses) and its monitoring server, which can't be had: what it is sent is written to the
// log4net logger "torrelio.HB"; synchronizations registered by key are kept for a server that never calls them.
using System.Collections.Generic;
using log4net;
using torrelio.Heartbeat.Core.Model;

namespace torrelio.Heartbeat.Core.Model
{
    public enum MessageSeverity
    {
        Info,
        Warning
    }

    /// <summary>Receives content the heartbeat server pushes under a key.</summary>
    public interface ISynchronize
    {
        void Synchronize(string content);
    }
}

namespace torrelio.Heartbeat
{
    public class Heartbeat
    {
        private static readonly Heartbeat _instance = new Heartbeat();
        private static readonly ILog Log = LogManager.GetLogger(typeof(Heartbeat).Assembly, "torrelio.HB");
        private readonly Dictionary<string, ISynchronize> _synchronizations = new Dictionary<string, ISynchronize>();
        private string _source = string.Empty;

        public static Heartbeat Instance
        {
            get { return _instance; }
        }

        public void Initialize(string application, string name, string version, string description, string customer)
        {
            _source = string.Format("{0}/{1} ({2})", application, name, customer);
            Log.Info(string.Format("Heartbeat {0}: started. {1}", _source, description));
        }

        public void AddSynchronization(ISynchronize synchronize, string key)
        {
            lock (_synchronizations)
                _synchronizations[key] = synchronize;
        }

        public void SendMessage(string message, MessageSeverity severity)
        {
            Log.Info(string.Format("Heartbeat {0} message [{1}]: {2}", _source, severity, message));
        }

        public void SendCounter(string counter)
        {
            Log.Info(string.Format("Heartbeat {0} counter: {1}", _source, counter));
        }
    }
}
