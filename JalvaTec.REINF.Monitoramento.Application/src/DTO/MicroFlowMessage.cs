/*
 * Payload that the reprocess flow fills with owner, kind and original document text, then
 * serializes and sends.
 */
namespace JalvaTec.REINF.Monitoramento.Application.DTO
{
    public class MicroFlowMessage
    {
        public string OwnerId { get; set; }
        public string Kind { get; set; }
        public string RawData { get; set; }
    }
}
