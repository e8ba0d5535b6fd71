/*
 * Contract for listing stored messages as a composable query and for adding one, which returns
 * either the new id or the exception.
 */
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using System;
using System.Linq;

namespace JalvaTec.REINF.Monitoramento.Application.Features.Messagens
{
    public interface IMessagesService
    {
        IQueryable<Message> GetAll();
        Infra.Structs.Try<Exception, long> Add(Message message);
    }
}
