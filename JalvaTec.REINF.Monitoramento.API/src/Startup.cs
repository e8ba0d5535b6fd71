/*
 * OWIN start-up that calls OAuthConfig.ConfigureOAuth before UseWebApi, so whatever that adds to
 * the pipeline runs ahead of Web API.
 */
using JalvaTec.REINF.Monitoramento.API.App_Start;
using Microsoft.Owin;
using Owin;
using System.Web.Http;

namespace JalvaTec.REINF.Monitoramento.API
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            HttpConfiguration httpConfig = new HttpConfiguration();

            OAuthConfig.ConfigureOAuth(app);
   
            app.UseWebApi(httpConfig);
        }
    }
}
