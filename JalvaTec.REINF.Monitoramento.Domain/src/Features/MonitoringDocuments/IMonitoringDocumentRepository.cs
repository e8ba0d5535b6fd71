/*
 * Monitoring-document repository contract offering queryable listing, lookup by numeric id and
 * update. Lookup and update return a Try that holds either an exception or the result.
 */
using JalvaTec.REINF.Monitoramento.Infra.Structs;

namespace JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments
{
    public interface IMonitoringDocumentRepository
    {
        System.Linq.IQueryable<MonitoringDocument> GetAll();

        Try<System.Exception, MonitoringDocument> GetById(long Id);

        Try<System.Exception, Result> Update(MonitoringDocument document);
    }
}
