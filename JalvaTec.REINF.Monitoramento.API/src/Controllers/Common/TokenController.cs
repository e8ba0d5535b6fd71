/*
 * Implements the password grant. The posted form must carry grant_type=password; the password is
 * hashed with GenerateHash and looked up with the user name through the repository. A match is
 * answered with an access token from OAuthConfig.CreateToken, the type bearer and the lifetime in
 * seconds. Failures answer 400 with an OAuth-style error field.
 */
using System.Net;
using System.Net.Http.Formatting;
using System.Web.Http;
using JalvaTec.REINF.Monitoramento.API.App_Start;
using JalvaTec.REINF.Monitoramento.Domain.Users;
using JalvaTec.REINF.Monitoramento.Infra.Crypto;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Common
{
    /// <summary>
    /// OAuth password grant: form grant_type=password, username, password; answers access_token.
    /// </summary>
    public class TokenController : ApiController
    {
        private readonly IUserRepository _userRepository;

        public TokenController(IUserRepository userRepository)
        {
            _userRepository = userRepository;
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("token")]
        public IHttpActionResult Post(FormDataCollection form)
        {
            // A null form gives null here, so a request without a body also answers
            // unsupported_grant_type.
            if (form?.Get("grant_type") != "password")
                return Content(HttpStatusCode.BadRequest, new { error = "unsupported_grant_type" });

            // Stored passwords are hashes, so the posted text is hashed before the lookup; a
            // missing password hashes the empty string instead of throwing.
            var user = _userRepository.GetByCredentials(form.Get("username"), (form.Get("password") ?? "").GenerateHash());
            if (user.IsFailure)
                return Content(HttpStatusCode.BadRequest, new { error = "invalid_grant", error_description = user.Failure.Message });

            // expires_in comes to 86400 for the one-day lifetime.
            return Ok(new
            {
                access_token = OAuthConfig.CreateToken(user.Result.Id, user.Result.Email),
                token_type = "bearer",
                expires_in = (long)OAuthConfig.AccessTokenExpireTimeSpan.TotalSeconds
            });
        }
    }
}
