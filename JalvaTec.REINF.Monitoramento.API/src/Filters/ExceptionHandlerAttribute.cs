/*
 * Exception filter that replaces the response of any action that throws with the 500 response
 * built by HandleExecutedContextException.
 */
using JalvaTec.REINF.Monitoramento.API.Extensions;
using System.Web.Http.Filters;

namespace JalvaTec.REINF.Monitoramento.API.Filters
{
    public class ExceptionHandlerAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            context.Response = context.HandleExecutedContextException();
        }
    }
}
