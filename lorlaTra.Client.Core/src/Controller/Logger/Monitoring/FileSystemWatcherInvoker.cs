/*
 * Keeps one static FileSystemWatcher for the configuration file. Invoke reads the file's current
 * text, hands it and the manager to WatcherEvents, and builds a watcher whose events go to
 * WatcherEvents' handlers. Start and Stop then toggle event raising on whichever watcher Invoke
 * stored last, so Invoke must run before either.
 */
using lorlaTra.Client.Interface.Interfaces;
using lorlaTra.Client.Interface.Model.Monitoring;
using System.IO;

namespace lorlaTra.Client.Core.Controller.Logger.Monitoring
{
    public static class FileSystemWatcherInvoker
    {
        private static FileSystemWatcher _fileSystemWatcher;

        public static void Invoke(string path, WatcherTypeEnum watcherTypeEnum, IManager eDocsClientManager)
        {
            FileSystemWatcherFactory fileSystemWatcherFactory = FileSystemWatcherFactory.Instance;
            var configFile = File.ReadAllText(path);
            WatcherEvents.SetClass(eDocsClientManager, configFile);

            FileSystemWatcherVO fileSystemWatcherVO = new FileSystemWatcherVO
            {
                FilePath = path,
                DirectoryPath = path,
                Changed = new FileSystemEventHandler(WatcherEvents.Watcher_Changed),
                Created = new FileSystemEventHandler(WatcherEvents.Watcher_Created),
                Deleted = new FileSystemEventHandler(WatcherEvents.Watcher_Deleted),
                Renamed = new RenamedEventHandler(WatcherEvents.Watcher_Renamed)
            };

            // Only the two listed watcher types assign a watcher; any other value leaves the
            // previously stored one in place.
            switch (watcherTypeEnum)
            {
                case WatcherTypeEnum.EspecificFile:
                    _fileSystemWatcher = fileSystemWatcherFactory.GetNewEspecificFileWatcher(fileSystemWatcherVO);
                    break;
                case WatcherTypeEnum.Directory:
                    _fileSystemWatcher = fileSystemWatcherFactory.GetNewDirectoryWatcher(fileSystemWatcherVO);
                    break;
            }
        }

        public static void Start()
        {
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public static void Stop()
        {
            _fileSystemWatcher.EnableRaisingEvents = false;
        }
    }
}
