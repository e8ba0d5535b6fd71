/*
 * Builds the HTTP response for an exception thrown during an action. The status is always 500, and
 * the body comes from ExceptionPayload, so a business error code still reaches the client.
 */
using JalvaTec.REINF.Monitoramento.API.Exceptions;
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;

namespace JalvaTec.REINF.Monitoramento.API.Extensions
{
    public static class ExceptionHandlingExtensions
    {
        public static HttpResponseMessage HandleExecutedContextException(this HttpActionExecutedContext context)
        {
            return context.Request.CreateResponse(HttpStatusCode.InternalServerError, ExceptionPayload.New(context.Exception));
        }
    }
}
