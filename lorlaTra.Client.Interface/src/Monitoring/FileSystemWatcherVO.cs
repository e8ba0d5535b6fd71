/*
 * Bundles a file path, a directory path and four FileSystemWatcher event handler delegates; it has
 * no XML mapping, and any handler not set is null.
 */
using System.IO;

namespace lorlaTra.Client.Interface.Model.Monitoring
{
    public class FileSystemWatcherVO
    {
        public string FilePath { get; set; }

        public string DirectoryPath { get; set; }

        public FileSystemEventHandler Changed { get; set; }

        public RenamedEventHandler Renamed { get; set; }

        public FileSystemEventHandler Created { get; set; }

        public FileSystemEventHandler Deleted { get; set; }
    }
}
