/*
 * A lazily created singleton that builds FileSystemWatcher instances from a FileSystemWatcherVO.
 * The VO's FilePath is split into the watched directory and a file-name filter, and its four
 * handlers are attached to the matching events. The watcher comes back with EnableRaisingEvents
 * off, so callers must switch it on.
 */
using lorlaTra.Client.Interface.Model.Monitoring;
using System.IO;

namespace lorlaTra.Client.Core.Controller.Logger.Monitoring
{
    public class FileSystemWatcherFactory
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// volatile plus the second null check inside the lock keep two threads from each creating
        /// an instance.
        /// </summary>
        private static volatile FileSystemWatcherFactory _instance;

        private FileSystemWatcherFactory() { }

        public static FileSystemWatcherFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                            _instance = new FileSystemWatcherFactory();
                    }
                }
                return _instance;
            }
        }

        public FileSystemWatcher GetNewEspecificFileWatcher(FileSystemWatcherVO fileSystemWatcherVO)
        {
            FileSystemWatcher fileSystemWatcher = CreateFileSystemWatcher(fileSystemWatcherVO);
            return fileSystemWatcher;
        }

        /// <summary>
        /// Builds exactly the same watcher as GetNewEspecificFileWatcher, from FilePath rather than
        /// DirectoryPath.
        /// </summary>
        public FileSystemWatcher GetNewDirectoryWatcher(FileSystemWatcherVO fileSystemWatcherVO)
        {
            FileSystemWatcher fileSystemWatcher = CreateFileSystemWatcher(fileSystemWatcherVO);
            return fileSystemWatcher;
        }

        private static FileSystemWatcher CreateFileSystemWatcher(FileSystemWatcherVO fileSystemWatcherVO)
        {
            FileSystemWatcher fileSystemWatcher = new FileSystemWatcher(Path.GetDirectoryName(fileSystemWatcherVO.FilePath), Path.GetFileName(fileSystemWatcherVO.FilePath));
            fileSystemWatcher.Changed += fileSystemWatcherVO.Changed;
            fileSystemWatcher.Renamed += fileSystemWatcherVO.Renamed;
            fileSystemWatcher.Created += fileSystemWatcherVO.Created;
            fileSystemWatcher.Deleted += fileSystemWatcherVO.Deleted;

            return fileSystemWatcher;
        }
    }
}
