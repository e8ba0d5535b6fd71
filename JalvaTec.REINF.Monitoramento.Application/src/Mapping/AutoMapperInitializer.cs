/*
 * Builds the static AutoMapper configuration: MappingProfile, plus convention maps by matching
 * property names between users and their queries and commands, and between monitoring documents
 * and messages and their query types. The API's ProjectTo calls rely on these maps, so Initialize
 * must run before queries are served.
 */
using AutoMapper;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Domain.Users;

namespace MPSPortal.Application.Mapping
{
    /// <summary>
    /// Configures the static Mapper used by the services and the API's query projections.
    /// </summary>
    public static class AutoMapperInitializer
    {
        public static void Initialize()
        {
            // Clears any earlier static configuration, so a repeated call replaces the maps
            // instead of adding to them.
            Mapper.Reset();
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<MappingProfile>();
                cfg.CreateMap<User, UserDetailQuery>();
                cfg.CreateMap<User, UserQuery>();
                cfg.CreateMap<UserRegisterCommand, User>();
                cfg.CreateMap<UserUpdateCommand, User>();
                cfg.CreateMap<UserActiveCommand, User>();
                cfg.CreateMap<MonitoringDocument, DocumentQuery>();
                cfg.CreateMap<Message, MessageQuery>();
            });
        }
    }
}
