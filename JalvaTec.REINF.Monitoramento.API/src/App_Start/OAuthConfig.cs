/*
 * Issues and checks bearer tokens without a token store. CreateToken joins user id, expiry ticks
 * and e-mail into one string, protects it with the machine key under a fixed purpose and
 * Base64-encodes it; ReadToken reverses those steps and turns a readable, unexpired ticket into a
 * claims principal. BearerTokenHandler, added to the Web API message handlers by ConfigureOAuth,
 * reads the Authorization header of every request and sets the request and thread principal when
 * the token reads back. Requests with no token or an unreadable one pass on with the principal
 * untouched.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Security;

namespace JalvaTec.REINF.Monitoramento.API.App_Start
{
    /// <summary>
    /// Bearer tokens of the password grant (POST /token, TokenController), kept inside Web API: the token is
    /// the user's id, e-mail and expiry, protected with the machine key.
    /// </summary>
    public static class OAuthConfig
    {
        /// <summary>
        /// Also sent to clients as expires_in by TokenController: one day is 86400 seconds.
        /// </summary>
        public static readonly TimeSpan AccessTokenExpireTimeSpan = TimeSpan.FromDays(1);

        /// <summary>
        /// Protect and Unprotect must use the same purpose; a token protected under another purpose
        /// or machine key fails to unprotect, and ReadToken returns null for it.
        /// </summary>
        private const string Purpose = "JalvaTec.REINF.Monitoramento.API.AccessToken";

        public static void ConfigureOAuth(HttpConfiguration config)
        {
            config.MessageHandlers.Add(new BearerTokenHandler());
        }

        public static string CreateToken(long userId, string email)
        {
            var ticket = $"{userId}|{DateTime.UtcNow.Add(AccessTokenExpireTimeSpan).Ticks}|{email}";
            return Convert.ToBase64String(MachineKey.Protect(Encoding.UTF8.GetBytes(ticket), Purpose));
        }

        /// <summary>
        /// The identity held by a valid, unexpired token; null otherwise.
        /// </summary>
        public static ClaimsPrincipal ReadToken(string token)
        {
            try
            {
                // The split count of 3 means a ticket "42|<ticks>|x|y" yields the parts "42",
                // "<ticks>" and "x|y".
                var parts = Encoding.UTF8.GetString(MachineKey.Unprotect(Convert.FromBase64String(token), Purpose)).Split(new[] { '|' }, 3);
                // The ticks were written from UtcNow, so they are read back as UTC and compared
                // with UtcNow.
                if (new DateTime(long.Parse(parts[1]), DateTimeKind.Utc) < DateTime.UtcNow)
                    return null;
                var identity = new ClaimsIdentity("Bearer");
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, parts[0]));
                identity.AddClaim(new Claim(ClaimTypes.Name, parts[2]));
                return new ClaimsPrincipal(identity);
            }
            catch (Exception)
            {
                // Bad Base64, a failed Unprotect, a missing part or an unparsable number all end
                // here, so a bad token always gives null rather than an exception.
                return null;
            }
        }

        private class BearerTokenHandler : DelegatingHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var authorization = request.Headers.Authorization;
                if (authorization != null && authorization.Scheme.Equals("Bearer", StringComparison.OrdinalIgnoreCase))
                {
                    var principal = ReadToken(authorization.Parameter);
                    if (principal != null)
                    {
                        // Both are set: ApiController.User reads the request context
                        // (ApiControllerBase.UserId casts it), and the thread principal serves
                        // code that reads Thread.CurrentPrincipal.
                        request.GetRequestContext().Principal = principal;
                        Thread.CurrentPrincipal = principal;
                    }
                }
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
