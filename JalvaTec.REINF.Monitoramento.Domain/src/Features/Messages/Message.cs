/*
 * Stored message entity adding text content, an insertion timestamp and a protocol string to the
 * Entity base.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Features.Messages
{
    public class Message : Entity
    {
        public string Content { get; set; }
        public System.DateTime InsertDate { get; set; }
        public string Protocol { get; set; }
    }
}
