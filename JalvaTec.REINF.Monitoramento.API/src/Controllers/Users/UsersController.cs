/*
 * Handles user records over HTTP: reads by id or as an OData list, plus create, update, password
 * change and activation, each of which first runs the command's own Validate. An invalid command
 * goes to HandleValidationFailure with its errors and never reaches _usersService. A valid one is
 * executed, and HandleCallback maps its result to a response.
 */
using System.Reflection;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using FluentValidation.Results;
using log4net;
using JalvaTec.REINF.Monitoramento.API.Controllers.Common;
using JalvaTec.REINF.Monitoramento.API.Filters;
using JalvaTec.REINF.Monitoramento.Application.Features.Users;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Users;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Users
{
	[RoutePrefix("api/users")]
	public class UsersController : ApiControllerBase
	{
		private readonly IUsersService _usersService;
		static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public UsersController(IUsersService usersService)
		{
			_usersService = usersService;
			// This line logs whenever a controller instance is built, whatever action is then
			// called.
			log.Info("Iniciando a busca de usuarios");
		}

		[HttpGet]
		[Route("{id:int}")]
		public IHttpActionResult GetById(int id)
		{
			return HandleCallback(_usersService.GetById(id));
		}

		[ODataQueryOptionsValidate(
			AllowedQueryOptions.Filter | AllowedQueryOptions.Select | AllowedQueryOptions.OrderBy | AllowedQueryOptions.Top | AllowedQueryOptions.Skip | AllowedQueryOptions.Count | AllowedQueryOptions.Format | AllowedQueryOptions.SkipToken | AllowedQueryOptions.DeltaToken | AllowedQueryOptions.Apply
		)]
		[HttpGet]
		public IHttpActionResult Get(ODataQueryOptions<User> queryOptions)
		{
			var query = _usersService.GetAll();
			// The query is logged through ToString and then handed unchanged to HandleQuery, which
			// applies the permitted OData options.
			log.Info("Teste: " + query.ToString());
			return HandleQuery<User, UserQuery>(query, queryOptions);
		}

		[HttpPost]
		public IHttpActionResult Post(UserRegisterCommand userCmd)
		{
			ValidationResult validation = userCmd.Validate();

			if (!validation.IsValid)
			{
				return HandleValidationFailure(validation.Errors);
			}

			return HandleCallback(_usersService.Add(userCmd));
		}

		[HttpPut]
		public IHttpActionResult Update(UserUpdateCommand command)
		{

			ValidationResult validation = command.Validate();

			if (!validation.IsValid)
			{
				return HandleValidationFailure(validation.Errors);
			}

			return HandleCallback(_usersService.Update(command));

		}

		[HttpPut]
		[Route("changePassword")]
		public IHttpActionResult ChangePassword(ChangePasswordCommand command)
		{

			ValidationResult validation = command.Validate();

			if (!validation.IsValid)
			{
				return HandleValidationFailure(validation.Errors);
			}

			// Unlike the other write actions, the service also receives the authenticated UserId
			// alongside the command.
			return HandleCallback(_usersService.ChangePassword(command, UserId));

		}

		[HttpPut]
		[Route("active")]
		public IHttpActionResult Active(UserActiveCommand command)
		{

			ValidationResult validation = command.Validate();

			if (!validation.IsValid)
			{
				return HandleValidationFailure(validation.Errors);
			}

			// Only the validated command is passed on; no UserId goes to the service here.
			return HandleCallback(_usersService.Active(command));

		}
	}
}
