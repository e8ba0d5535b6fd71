/*
 * Transforms a document string for a given TransportAction and OutputDirectory and returns a
 * string. The FileInfo argument is optional and defaults to null.
 */
using lorlaTra.Client.Interface.Model.Output;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using System.IO;

namespace lorlaTra.Client.Interface.Interfaces.Transformation
{
    public interface ITransformationAssembly
    {
        string ExecuteTransformation(string document, TransportAction transportAction, OutputDirectory outputDirectory, FileInfo file = null);
    }
}
