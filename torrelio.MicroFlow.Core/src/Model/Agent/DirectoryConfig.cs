/*
 * Folder with search and save file name patterns and a count of files to send.
 */
namespace torrelio.MicroFlow.Model.Agent
{
    public class DirectoryConfig
    {
        public string Path { get; set; }

        public string SearchNamePattern { get; set; }

        public string SaveNamePattern { get; set; }

        public int QuantityFilesToSend { get; set; }
    }
}
