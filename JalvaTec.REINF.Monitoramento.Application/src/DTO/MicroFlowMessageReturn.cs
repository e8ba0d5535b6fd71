/*
 * Shape of the web service's deserialized reply; Success decides the outcome and AdditionalData
 * supplies the error text.
 */
namespace JalvaTec.REINF.Monitoramento.Application.DTO
{
    public class MicroFlowMessageReturn
    {
        public bool Success { get; set; }
        public string MessageCode { get; set; }
        public string Protocol { get; set; }
        public string AdditionalData { get; set; }
    }
}
