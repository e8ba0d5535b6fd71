/*
 * Lists and inserts messages through the shared context, saving at once on each insert.
 */
using System;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using System.Data.Entity;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Messages
{
	/// <summary>
	/// Classe que contem os metodos de Datasource para Message.
	/// </summary>
	public class MessageRepository : IMessageRepository
	{
		private readonly JallaTecDbContext _context;

		public MessageRepository(JallaTecDbContext context)
		{
			_context = context;
		}
        public IQueryable<Message> GetAll()
        {
            return _context.Messages;
        }

        public Try<Exception, Message> Add(Message message)
        {
            // Add returns the same instance it receives; after SaveChanges its database-generated
            // Id is filled in, and a save failure is thrown instead of being returned in the Try.
            var entity = _context.Messages.Add(message);
            _context.SaveChanges();
            return entity;
        }
    }
}
