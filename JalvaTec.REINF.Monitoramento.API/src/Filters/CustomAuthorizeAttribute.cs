/*
 * Authorization filter whose IsAuthorized returns the base AuthorizeAttribute result unchanged, so
 * it behaves like [Authorize].
 */
using log4net;
using JalvaTec.REINF.Monitoramento.Infra;
using System.Web.Http;
using System.Web.Http.Controllers;
using log4net.Repository.Hierarchy;

namespace JalvaTec.REINF.Monitoramento.API.Filters
{
    public class CustomAuthorizeAttribute : AuthorizeAttribute
    {
        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            return  base.IsAuthorized(actionContext);
        }
    }
}
