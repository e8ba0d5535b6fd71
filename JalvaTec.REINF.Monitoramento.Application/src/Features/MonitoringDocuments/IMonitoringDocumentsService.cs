/*
 * Contract for reading monitoring documents and pushing them back to the web service; every
 * operation except GetAll returns a Try that holds either the value or the exception.
 */
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using System;
using System.Linq;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments
{
    public interface IMonitoringDocumentsService
    {
        IQueryable<MonitoringDocument> GetAll();
        Try<Exception, DocumentDetailQuery> GetById(long id);
        /// <summary>
        /// userName goes into an audit message that is written before the document is resent.
        /// </summary>
        Try<Exception, Result> Reprocess(DocumentWsCommand command, string userName);
        Try<Exception, Result> Integration(DocumentWsCommand command);
    }
}
