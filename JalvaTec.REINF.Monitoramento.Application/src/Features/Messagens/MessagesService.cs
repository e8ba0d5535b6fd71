/*
 * Thin service over the message repository: reads pass straight through, and Add reduces the
 * stored entity the repository returns to its id.
 */
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using System;
using System.Linq;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Messagens
{
    public class MessagesService : IMessagesService
    {
        private readonly IMessageRepository _repositoryMessage;

        public MessagesService(IMessageRepository repositoryMessage)
        {
            _repositoryMessage = repositoryMessage;
        }

        public IQueryable<Message> GetAll()
        {
            return _repositoryMessage.GetAll();
        }

        public Infra.Structs.Try<Exception, long> Add(Message message)
        {
            var result = _repositoryMessage.Add(message);

            // A repository failure is handed back unchanged; both Exception and long convert
            // implicitly to the Try return type.
            if (result.IsFailure)
                return result.Failure;

            var entity = result.Result;

            return entity.Id;
        }
    }
}
