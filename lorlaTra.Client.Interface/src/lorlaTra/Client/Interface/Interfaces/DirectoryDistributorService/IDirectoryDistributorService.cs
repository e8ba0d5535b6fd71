/*
 * Distributes a document using a configuration file name and a file name, and returns a list of
 * strings. The FileInfo argument may be omitted and defaults to null.
 */
using lorlaTra.Client.Interface.Model.Output;
using System.Collections.Generic;
using System.IO;

namespace lorlaTra.Client.Interface.Interfaces.DirectoryDistributorService
{
    public interface IDirectoryDistributorService
    {
        List<string> Process(string document, string nameFileConfig, string fileName, FileInfo fileInfo = null);
    }
}
