/*
 * Holds the id, protocol and document type name that identify a document to download.
 */
namespace JalvaTec.REINF.Monitoramento.Application.Features.Document.Queries
{
    public class DocumentDownloadQuery
    {
        public long Id { get; set; }
        public string Protocol { get; set; }
        public string DocumentTypeName { get; set; }
    }
}
