/*
 * Web API endpoint that validates a change-password command, passes it to the users service's
 * GeneratePasswordAndSendMail, and turns the outcome into an HTTP response.
 */
using JalvaTec.REINF.Monitoramento.API.Exceptions;
using JalvaTec.REINF.Monitoramento.API.Filters;
using JalvaTec.REINF.Monitoramento.Application.Features.Users;
using JalvaTec.REINF.Monitoramento.Application.Features.Users.Commands;
using System.Net;
using System.Web.Http;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Users
{
    [RoutePrefix("api/changePassword")]
    public class ChangePasswordController : ApiController
    {
        private readonly IUsersService _usersService;

        public ChangePasswordController(IUsersService usersService)
        {
            _usersService = usersService;
        }

        [HttpPost]
        public IHttpActionResult Post([FromBody] UserChangePasswordCommand ChangePassword)
        {
            // An invalid command returns 400 with the validation errors and never reaches the
            // service.
            var validationResult = ChangePassword.Validate();

            if (!validationResult.IsValid)
                return Content(HttpStatusCode.BadRequest, validationResult.Errors);

            var result = _usersService.GeneratePasswordAndSendMail(ChangePassword);
            // A failed service result becomes 500 with an ExceptionPayload, whose ErrorCode still
            // carries a BusinessException's own code; success returns 200 with the result.
            if (result.IsFailure)
                return Content(HttpStatusCode.InternalServerError, ExceptionPayload.New(result.Failure));
            return Ok(result.Result);

        }

    }
}
