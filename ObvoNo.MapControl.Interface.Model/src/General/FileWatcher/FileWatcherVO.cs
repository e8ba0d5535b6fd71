/*
 * Bundles a file path and a directory path with handlers shaped for FileSystemWatcher's Changed,
 * Renamed, Created and Deleted events.
 */
#region Using

using System.IO;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.FileWatcher
{
    public class FileWatcherVO
    {
        public string FilePath;

        public string DirectoryPath;

        public FileSystemEventHandler ChangedEvent;

        public RenamedEventHandler RenamedEvent;

        public FileSystemEventHandler CreatedEvent;

        public FileSystemEventHandler DeletedEvent;
    }
}
