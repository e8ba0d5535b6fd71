/*
 * Custom hooks: ProcessCustomImpl works on a folder path, and ExecuteCall turns content, input XML
 * and a FileInfo into a string.
 */
using System.IO;

namespace lorlaTra.Client.Interface.Interfaces.CustomImplementation
{
    public interface ICustomImplementation
    {
        void ProcessCustomImpl(string currentFolder);
        string ExecuteCall(string content, string inputXml, FileInfo file);
    }
}
