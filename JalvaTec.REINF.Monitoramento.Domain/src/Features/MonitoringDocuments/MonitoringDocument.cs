/*
 * Tracked document entity that holds the source and integration documents, the XML sent and the
 * XML received, and the protocol identifiers. It also records the owner's name, id and CNPJ, the
 * taker and provider CNPJs, a kind code, a status byte, the insertion time and the latest message
 * text.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments
{
    public class MonitoringDocument : Entity
    {
        public string OriginalDocument { get; set; }
        public string XmlSent { get; set; }
        public string XmlResponse { get; set; }
        public string Protocol { get; set; }
        public int Kind { get; set; }
        public string DocId { get; set; }
        public string ReinfProtocol { get; set; }
        public string OwnerName { get; set; }
        public long OwnerID { get; set; }
        public string OwnerCNPJ { get; set; }
        public System.DateTime InsertDate { get; set; }
        public byte Status { get; set; }
        public string IntegrationDocument { get; set; }
        /// <summary>
        /// CNPJs are kept as strings, so leading zeros are preserved.
        /// </summary>
        public string TakerCNPJ { get; set; }
        public string ProviderCNPJ { get; set; }
        public string LastMessage { get; set; }
    }
}
