/*
 * Registers AutoMapper maps from the stored entity to the detail view used by GetById, and from
 * the web-service command to the entity, pairing properties by name.
 */
using AutoMapper;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<MonitoringDocument, DocumentDetailQuery>();
            CreateMap<DocumentWsCommand, MonitoringDocument>();
        }
    }
}
