using System;
using System.IO;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace torrelio.MicroFlow.Logging
{
    /// <summary>
    /// Cria os logs do MicroFlow: cada log e um arquivo diario em Log/ (App_Data/Log no
    /// WebService).
    /// </summary>
    public static class LogManager
    {
        private const string RepositoryPattern = "%date [%thread] %-5level %logger - %message%newline";

        /// <summary>
        /// Configura o log "webservice" do WebService, no nivel level (ALL, DEBUG, INFO...), em
        /// logDirectory ou, se nulo, em App_Data/Log.
        /// </summary>
        public static void RegisterLogWebService(string level, string logDirectory)
        {
            RegisterLog("webservice", level, logDirectory ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Log"));
        }

        /// <summary>
        /// Configura o log name no nivel level, gravando em logDirectory/name.log.
        /// </summary>
        public static void RegisterLog(string name, string level, string logDirectory)
        {
            var hierarchy = (Hierarchy)log4net.LogManager.GetRepository(typeof(LogManager).Assembly);
            var logger = (Logger)hierarchy.GetLogger(name);

            var layout = new PatternLayout(RepositoryPattern);
            layout.ActivateOptions();

            var appender = new RollingFileAppender
            {
                Name = name,
                File = Path.Combine(logDirectory, name + ".log"),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                DatePattern = "yyyyMMdd",
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout
            };
            appender.ActivateOptions();

            logger.RemoveAllAppenders();
            logger.AddAppender(appender);
            logger.Level = hierarchy.LevelMap[level] ?? Level.All;
            logger.Additivity = false;
            hierarchy.Configured = true;
        }

        public static LogHelper GetLog(string name)
        {
            return new LogHelper(log4net.LogManager.GetLogger(typeof(LogManager).Assembly, name));
        }
    }
}
