/*
 * Shared base of the authorised controllers. UserId reads the NameIdentifier claim that
 * OAuthConfig.ReadToken puts on the principal. HandleCallback turns a Try into 200 with the value,
 * or into an error status with an ExceptionPayload. HandleQuery runs OData filtering, ordering and
 * paging over an IQueryable, projects the rows with AutoMapper, and can wrap them in a page
 * carrying the filtered total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Web.Http;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using FluentValidation.Results;
using JalvaTec.REINF.Monitoramento.API.Exceptions;
using JalvaTec.REINF.Monitoramento.API.Filters;
using JalvaTec.REINF.Monitoramento.Domain.Exceptions;
using JalvaTec.REINF.Monitoramento.Infra.Structs;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Common
{
    /// <summary>
    /// Base of the authorised controllers: the caller's id from the bearer token and the shared answers.
    /// </summary>
    [CustomAuthorize]
    public abstract class ApiControllerBase : ApiController
    {
        /// <summary>
        /// Fails when the principal lacks the claim, so it suits only authenticated actions; the id
        /// text written by CreateToken is parsed back here as an int.
        /// </summary>
        protected int UserId => int.Parse(((ClaimsPrincipal)User).FindFirst(ClaimTypes.NameIdentifier).Value);

        protected IHttpActionResult HandleCallback<T>(Try<Exception, T> callback)
        {
            if (!callback.IsFailure)
                return Ok(callback.Result);

            var status = HttpStatusCode.InternalServerError;
            // Only BusinessException carries an ErrorCode. Any other failure gives null here,
            // matches no case and stays 500, as do InternalServerError and unlisted codes; e.g.
            // CnpjAlreadyExists answers 409 Conflict.
            switch ((callback.Failure as BusinessException)?.ErrorCode)
            {
                case ErrorCodes.NotFound: status = HttpStatusCode.NotFound; break;
                case ErrorCodes.Unauthorized: status = HttpStatusCode.Unauthorized; break;
                case ErrorCodes.NotAllowed: status = HttpStatusCode.Forbidden; break;
                case ErrorCodes.InvalidObject: status = HttpStatusCode.BadRequest; break;
                case ErrorCodes.AlreadyExists:
                case ErrorCodes.CnpjAlreadyExists:
                case ErrorCodes.FantasyNameAlreadyExists:
                case ErrorCodes.NameAlreadyExists: status = HttpStatusCode.Conflict; break;
            }
            return Content(status, ExceptionPayload.New(callback.Failure));
        }

        /// <summary>
        /// Applies $filter, $orderby, $skip and $top to the query and maps the rows to TDestination;
        /// with $count=true the answer is a page with the filtered count.
        /// </summary>
        protected IHttpActionResult HandleQuery<TSource, TDestination>(IQueryable<TSource> query, ODataQueryOptions<TSource> queryOptions)
        {
            var settings = new ODataQuerySettings();
            // Select, Expand and Count are ignored here, because the projection to TDestination
            // follows and the count is taken separately below; ProjectTo needs a
            // TSource-to-TDestination map from AutoMapperInitializer.
            var rows = ((IQueryable<TSource>)queryOptions.ApplyTo(query, settings, AllowedQueryOptions.Select | AllowedQueryOptions.Expand | AllowedQueryOptions.Count))
                .ProjectTo<TDestination>().ToList();

            // An absent $count and $count=false both return the bare list.
            if (queryOptions.Count?.Value != true)
                return Ok(rows);

            // The filtered query is counted without paging, so 120 matching rows with $top=10
            // answer 10 items and Count 120.
            var filtered = queryOptions.Filter == null ? query : (IQueryable<TSource>)queryOptions.Filter.ApplyTo(query, settings);
            return Ok(new PageResult<TDestination>(rows, null, filtered.Count()));
        }

        protected IHttpActionResult HandleValidationFailure(IList<ValidationFailure> failures)
        {
            return Content(HttpStatusCode.BadRequest, failures);
        }
    }
}
