/*
 * Names the two media types used by the token and user API requests.
 */
namespace torrelio.ReInf.Settings.Model
{
    public class WebApiContentType
    {
        public const string JSon = "application/json";
        public const string UrlEncoded = "application/x-www-form-urlencoded";

    }
}
