/*
 * Static handlers for a file-system watcher on the configuration file, ending the current process
 * when the file's content changes or when it is deleted or renamed. SetClass must be called first
 * with the file's starting content, which Watcher_Changed compares against. The three acting
 * handlers share one timestamp, so any event within 500 ms of the last acted-on event is ignored.
 */
namespace lorlaTra.Client.Core.Controller.Logger.Monitoring
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using lorlaTra.Client.Interface.Interfaces;

    public static class WatcherEvents
    {
        /// <summary>
        /// Set when the type initializes, so events within 500 ms of that moment are ignored too.
        /// </summary>
        public static DateTime _lastTimeFileWatcherEventRaised = DateTime.Now;
        private static IManager _eDocsClientManager;
        private static string _originalContent;

        public static void SetClass(IManager eDocsClientManager, string originalContent)
        {
            _eDocsClientManager = eDocsClientManager;
            _originalContent = originalContent;
        }

        public static void Watcher_Changed(
            object sender,
            FileSystemEventArgs e)
        {
            // Reads the file while the writer may still hold it; if it cannot be read yet, this
            // event is skipped and a later Changed event is handled.
            string content;
            try
            {
                content = File.ReadAllText(e.FullPath);
            }
            catch (IOException)
            {
                LogHelper.Info("Não foi possível ler o arquivo de configuração '{0}'", e.FullPath);
                return;
            }

            // A Changed event that leaves the content equal to the starting text, such as saving
            // the same text again, does nothing.
            if (content != _originalContent)
            {
                if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    // Several Changed events can arrive for one save; only one more than 500 ms
                    // after the previous acted-on event is handled.
                    if (DateTime.Now.Subtract(_lastTimeFileWatcherEventRaised).TotalMilliseconds < 500)
                    {
                        return;
                    }

                    _lastTimeFileWatcherEventRaised = DateTime.Now;
                    LogHelper.Info("O arquivo de configuração foi alterado. O processo carregará novamente as informações");
                    var currentProcess = Process.GetCurrentProcess();
                    // Kill ends the process at once, without running further cleanup code in this
                    // process.
                    currentProcess.Kill();
                }
            }
        }

        public static void Watcher_Created(
            object sender,
            FileSystemEventArgs e)
        {
        }

        public static void Watcher_Deleted(
            object sender,
            FileSystemEventArgs e)
        {
            // Deletion is not compared with _originalContent; any delete outside the 500 ms window
            // ends the process.
            if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                if (
                    DateTime.Now.Subtract(_lastTimeFileWatcherEventRaised)
                        .TotalMilliseconds < 500)
                {
                    return;
                }

                _lastTimeFileWatcherEventRaised = DateTime.Now;
                LogHelper.Info("O arquivo de configuração foi excluido. O processo será parado");
                var currentProcess = Process.GetCurrentProcess();
                currentProcess.Kill();
            }
        }

        public static void Watcher_Renamed(
            object sender,
            RenamedEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Renamed)
            {
                if (
                    DateTime.Now.Subtract(_lastTimeFileWatcherEventRaised)
                        .TotalMilliseconds < 500)
                {
                    return;
                }

                _lastTimeFileWatcherEventRaised = DateTime.Now;
                LogHelper.Info("O arquivo de configuração foi renomeado de '{0}' para '{1}'. O processo será parado",e.OldName, e.Name);
                var currentProcess = Process.GetCurrentProcess();
                currentProcess.Kill();
            }
        }
    }
}
