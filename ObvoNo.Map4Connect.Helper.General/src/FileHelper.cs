using System.IO;
using System.Text;

namespace ObvoNo.Map4Connect.Helper.General
{
    /// <summary>
    /// File access used by the helpers, the context and the parsers (logger.xml, global.config).
    /// </summary>
    public static class FileHelper
    {
        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static string ReadAllText(string path, Encoding encoding)
        {
            return File.ReadAllText(path, encoding);
        }

        /// <summary>
        /// Gets the path of a file in the application's parent directory (same as ContextManager.GetCurrentAssemblyDirectory).
        /// </summary>
        public static string GetCurrentAssemblyDirectory(string fileName)
        {
            string parentPath = UtilHelper.GetParentPath();

            return parentPath != null ? Path.Combine(parentPath, fileName) : fileName;
        }
    }
}
