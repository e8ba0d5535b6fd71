/*
 * Instance wrappers over the static System.IO file and directory calls, so callers reach them
 * through an object; each one passes the path through unchanged and returns the underlying result.
 */
using System.IO;

namespace torrelio.Map4Connect.Functions.Helpers
{
    /// <summary>File system reads the functions make.</summary>
    public class FileHelper
    {
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public string FileReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
