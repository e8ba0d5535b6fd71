/*
 * Reads and updates monitoring documents through the shared context, returning results wrapped in
 * Try so that a missing row comes back as a NotFoundException value instead of being thrown.
 */
using System;
using System.Linq;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using System.Data.Entity;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;

namespace JalvaTec.REINF.Monitoramento.Infra.Data.Features.Documents
{
	/// <summary>
	/// Classe que contem os metodos de Datasource para MonitoringDocument.
	/// </summary>
	public class MonitoringDocumentRepository : IMonitoringDocumentRepository
	{
		private readonly JallaTecDbContext _context;

		public MonitoringDocumentRepository(JallaTecDbContext context)
		{
			_context = context;
		}
        public Try<Exception, Result> Update(MonitoringDocument document)
        {
            // Marking the entity Modified attaches it if it is detached and makes SaveChanges
            // write every mapped column; exceptions from SaveChanges are thrown, not wrapped.
            _context.Entry(document).State = EntityState.Modified;
            _context.SaveChanges();

            return Result.Successful;
        }
        public IQueryable<MonitoringDocument> GetAll()
        {
            return _context.Documents;
        }

        /// <summary>
        /// Unlike the user lookups, this query keeps the entity tracked, so it can be changed and
        /// passed straight to Update.
        /// </summary>
        public Try<Exception, MonitoringDocument> GetById(long Id)
        {
            var entity = _context.Documents
                .Where(c => c.Id == Id)
                .FirstOrDefault();
            if (entity == null)
                return new NotFoundException();

            return entity;
        }
    }
}
