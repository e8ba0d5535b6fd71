/*
 * Wraps log4net behind two named loggers: Info and Debug write to one, Error to the other, each
 * taking a composite format string with arguments.
 */
using System.IO;
using log4net;
using log4net.Config;


namespace ObvoNo.Map4Connect.Logger.Service {
    public class LogFactory {
        /// <summary>
        /// Static, so every instance shares these loggers, and a later constructor call replaces
        /// them for all instances.
        /// </summary>
        private static ILog _defaultLog;
        private static ILog _exceptionLog;
        public LogFactory(string defaultLogKey, string exceptionLogKey, string loggerConfigPath) {
            // Reloads the configuration whenever the file changes.
            XmlConfigurator.ConfigureAndWatch(new FileInfo(loggerConfigPath));
            _defaultLog = LogManager.GetLogger(defaultLogKey);
            _exceptionLog = LogManager.GetLogger(exceptionLogKey);
        }

        public void Info(string message, params object[] paramsData) {
            _defaultLog.InfoFormat(message, paramsData);
        }

        public void Debug(string message, params object[] paramsData) {
            _defaultLog.DebugFormat(message, paramsData);
        }

        public void Error(string message, params object[] paramsData) {
            _exceptionLog.ErrorFormat(message, paramsData);
        }

    }
}
