using log4net;

namespace torrelio.MicroFlow.Logging
{
    /// <summary>
    /// Log de um owner ou do WebService (log4net). A mensagem so passa por string.Format quando
    /// ha argumentos, para que documentos com chaves possam ser logados como estao.
    /// </summary>
    public class LogHelper
    {
        private readonly ILog _log;

        public LogHelper(ILog log)
        {
            _log = log;
        }

        public void Debug(string message, params object[] args)
        {
            if (_log.IsDebugEnabled)
                _log.Debug(Format(message, args));
        }

        public void Info(string message, params object[] args)
        {
            if (_log.IsInfoEnabled)
                _log.Info(Format(message, args));
        }

        public void Warn(string message, params object[] args)
        {
            if (_log.IsWarnEnabled)
                _log.Warn(Format(message, args));
        }

        public void Error(string message, params object[] args)
        {
            if (_log.IsErrorEnabled)
                _log.Error(Format(message, args));
        }

        public void Fatal(string message, params object[] args)
        {
            if (_log.IsFatalEnabled)
                _log.Fatal(Format(message, args));
        }

        private static string Format(string message, object[] args)
        {
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }
    }
}
