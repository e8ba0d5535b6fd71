/*
 * Serves a localized strings table: the language route segment picks the file Strings.{lang}.json
 * under the application's Resources folder, which is parsed and returned as the JSON body of an
 * anonymous GET.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json.Linq;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.Common
{
    [RoutePrefix("api/i18n")]
    public class I18nController : ApiControllerBase
    {
        [HttpGet]
        [Route("{lang}")]
        [ResponseType(typeof(string))]
        [AllowAnonymous]
        public HttpResponseMessage Get([FromUri] string lang)
        {
            var response = Request.CreateResponse(HttpStatusCode.OK);
            var stringsJsonPath = HttpContext.Current.Server.MapPath($"~/Resources/Strings.{lang}.json");

            // JObject.Parse throws unless the file holds a single JSON object, and a missing file
            // makes ReadAllText throw, so neither case returns 200.
            var stringsFileContent = JObject.Parse(File.ReadAllText(stringsJsonPath));

            response.Content = new StringContent(stringsFileContent.ToString());

            // StringContent defaults to text/plain, so the media type is replaced.
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            return response;
        }
    }
}
