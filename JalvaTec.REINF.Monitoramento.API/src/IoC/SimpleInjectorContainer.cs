/*
 * Builds the Simple Injector container that gives Web API controllers their services, repositories
 * and a per-request database context. It verifies the container and installs it as the global
 * dependency resolver.
 */
using JalvaTec.REINF.Monitoramento.Application.Features.Messagens;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Application.Features.OwnerPermissions;
using JalvaTec.REINF.Monitoramento.Application.Features.Users;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Domain.Features.OwnerPermissions;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Data.Features.Documents;
using JalvaTec.REINF.Monitoramento.Infra.Data.Features.Messages;
using JalvaTec.REINF.Monitoramento.Infra.Data.Features.OwnerPermission;
using JalvaTec.REINF.Monitoramento.Infra.Data.Features.Users;
using SimpleInjector;
using SimpleInjector.Integration.WebApi;
using System.Web.Http;

namespace JalvaTec.REINF.Monitoramento.API.IoC
{
    public static class SimpleInjectorContainer
    {
        public static void Initialize()
        {
            var container = new Container();

            // Scoped registrations live for one Web API request. Every component resolved in a
            // request that depends on JallaTecDbContext gets the same instance, which Simple
            // Injector disposes when the request ends.
            container.Options.DefaultScopedLifestyle = new WebApiRequestLifestyle();

            RegisterServices(container);

            container.RegisterWebApiControllers(GlobalConfiguration.Configuration);
            // Verify resolves every registration at start-up, so a missing or mis-wired dependency
            // throws here instead of on the first request.
            container.Verify();


            GlobalConfiguration.Configuration.DependencyResolver =
                new SimpleInjectorWebApiDependencyResolver(container);
        }

        /// <summary>
        /// Each interface-to-class pair uses Simple Injector's default transient lifestyle, a new
        /// instance per resolution; only the context is scoped.
        /// </summary>
        public static void RegisterServices(Container container)
        {

            container.Register<IUserRepository, UserRepository>();
            container.Register<IUsersService, UsersService>();

            container.Register<IMonitoringDocumentRepository, MonitoringDocumentRepository>();
            container.Register<IMonitoringDocumentsService, MonitoringDocumentsService>();

            container.Register<IOwnerPermissionRepository, OwnerPermissionRepository>();
            container.Register<IOwnerPermissionService, OwnerPermissionService>();

            container.Register<IMessageRepository, MessageRepository>();
            container.Register<IMessagesService, MessagesService>();

            // Registered by delegate, so the container calls the parameterless constructor instead
            // of choosing a constructor itself.
            container.Register(() => new JallaTecDbContext(), Lifestyle.Scoped);
        }
    }
}
