/*
 * Message storage contract offering queryable reads and an Add whose Try result holds either an
 * exception or the message.
 */
namespace JalvaTec.REINF.Monitoramento.Domain.Features.Messages
{
    public interface IMessageRepository
    {
        System.Linq.IQueryable<Message> GetAll();

        global::JalvaTec.REINF.Monitoramento.Infra.Structs.Try<System.Exception, Message> Add(Message message);
    }
}
