/*
 * Enables Swagger documentation for version v1 with an API-key scheme on the Authorization header,
 * which the UI lets users fill in. XML documentation comments are read from the bin folder.
 */
using Swashbuckle.Application;
using System;
using System.Web;
using System.Web.Http;

namespace JalvaTec.REINF.Monitoramento.API
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            System.Reflection.Assembly thisAssembly = typeof(SwaggerConfig).Assembly;
            
            GlobalConfiguration.Configuration
            .EnableSwagger(c =>
            {
                c.SingleApiVersion("v1", "JalvaTec.REINF.Monitoramento.API");
                c.ApiKey("Token")
                    .Description("API Key Authentication")
                    .Name("Authorization")
                    .In("header");

                c.IncludeXmlComments(GetXmlCommentsPath());

                // Full type names as schema ids keep apart types that share a short name across
                // namespaces.
                c.UseFullTypeNameInSchemaIds();
            }).EnableSwaggerUi(c =>
            {
                c.EnableApiKeySupport("Authorization", "header");
            });
        }

        protected static string GetXmlCommentsPath()
        {
            System.Reflection.Assembly thisAssembly = typeof(SwaggerConfig).Assembly;
            
            // Produces {base directory}\bin\{assembly name}.xml.
            return string.Format(@"{0}\bin\{1}.xml", System.AppDomain.CurrentDomain.BaseDirectory, thisAssembly.GetName().Name);
        }
    }
}
