/*
 * Static wrapper over three named log4net loggers: Info and Debug go to LogDefault, Error goes to
 * LogError, and Trace goes to LogTrace with per-call context properties. Which appenders receive
 * each logger is decided by the log4net configuration.
 */
using lorlaTra.Client.Core.Util;
using log4net;
using log4net.Core;

namespace lorlaTra.Client.Core.Controller.Logger
{
    public static class LogHelper
    {
        private static ILog _defaultLog;
        private static ILog _exceptionLog;
        private static ILog _traceLog;

        static LogHelper()
        {
            _defaultLog = LogManager.GetLogger("LogDefault");
            _exceptionLog = LogManager.GetLogger("LogError");
            _traceLog = LogManager.GetLogger("LogTrace");
        }

        public static void Info(string message, params object[] paramsData)
        {
            _defaultLog.InfoFormat(message, paramsData);
        }

        public static void Debug(string message, params object[] paramsData)
        {
            _defaultLog.DebugFormat(message, paramsData);
        }

        public static void Error(string message, params object[] paramsData)
        {
            _exceptionLog.ErrorFormat(message, paramsData);
        }

        /// <summary>
        /// Stores Identifier and Kind in log4net's logical thread context before writing, so trace
        /// layouts can print them; the values remain set on that context after the call.
        /// </summary>
        public static void Trace(string message, string identifier, int kind)
        {
            log4net.LogicalThreadContext.Properties["Identifier"] = identifier;
            log4net.LogicalThreadContext.Properties["Kind"] = kind;
            _traceLog.Info(message);
        }

        public static void Info(string message)
        {
            Info(message, null);
        }

        public static void Debug(string message)
        {
            Debug(message, null);
        }

        public static void Error(string message)
        {
            Error(message, null);
        }
    }
}
