/*
 * Application start-up that configures Web API, AutoMapper, the Simple Injector container and the
 * database initializer.
 */
using MPSPortal.Application.Mapping;
using JalvaTec.REINF.Monitoramento.API.App_Start;
using JalvaTec.REINF.Monitoramento.API.IoC;
using JalvaTec.REINF.Monitoramento.Infra.Data.Contexts;
using JalvaTec.REINF.Monitoramento.Infra.Data.Initializer;
using System;
using System.Data.Entity;
using System.Web.Http;

namespace JalvaTec.REINF.Monitoramento.API
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            AutoMapperInitializer.Initialize();
            // The container registers controllers on GlobalConfiguration.Configuration and
            // replaces its resolver, the same instance configured above.
            SimpleInjectorContainer.Initialize();
            Database.SetInitializer(new DbInitializer());
        }
    }
}
