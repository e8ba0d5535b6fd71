/*
 * Sets up Web API at startup: attribute routes first, then the conventional api/{controller}/{id}
 * route, OData query support for ODataQueryOptions parameters with a case-insensitive URI
 * resolver, camel-case JSON, the global exception filter and, last, the bearer-token message
 * handler from OAuthConfig.
 */
using System.Web.Http;
using JalvaTec.REINF.Monitoramento.API.Filters;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.OData;
using Microsoft.OData.UriParser;
using Newtonsoft.Json.Serialization;

namespace JalvaTec.REINF.Monitoramento.API.App_Start
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            // Get/Post/Put actions without [Route] (documents and users lists, user add/update, api/changePassword).
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional });

            // ODataQueryOptions<T> parameters outside OData routes; property names as the client writes them (ownerCNPJ).
            config.Count().Filter().OrderBy().Select().MaxTop(null);
            // With case-insensitive resolution, $filter=ownerCNPJ eq '…' binds to a property
            // spelled OwnerCnpj; the resolver is a singleton in the OData container.
            config.EnableDependencyInjection(builder => builder.AddService<ODataUriResolver>(ServiceLifetime.Singleton,
                sp => new ODataUriResolver { EnableCaseInsensitive = true }));

            // Output property names become camelCase, e.g. OwnerCnpj is written as ownerCnpj.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            config.Filters.Add(new ExceptionHandlerAttribute());

            // Adds the handler that sets the principal from the bearer token before requests reach
            // the controllers.
            OAuthConfig.ConfigureOAuth(config);
        }
    }
}
