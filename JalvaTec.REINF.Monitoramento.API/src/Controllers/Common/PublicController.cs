/*
 * Exposes a liveness probe that answers 200 with true, and a POST that passes the body text to
 * CryptographyHelper2.Encrypt and returns its output.
 */
using System.Web.Http;
using JalvaTec.REINF.Monitoramento.Infra.Crypto;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Common
{
    [RoutePrefix("api/public")]
    public class PublicController : ApiControllerBase
    {
        [HttpGet]
        [Route("is-alive")]
        public IHttpActionResult IsAlive()
        {
            return Ok(true);
        }

        [HttpPost]
        [Route("encrypt")]
        public IHttpActionResult Encrypt([FromBody] string text)
        {
            CryptographyHelper2 cryptographyHelper = new CryptographyHelper2();
            return Ok(cryptographyHelper.Encrypt(text));
        }

    }
}
