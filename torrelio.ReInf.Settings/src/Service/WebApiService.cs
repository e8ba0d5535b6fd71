/*
 * Talks to two HTTP APIs: a token endpoint that issues a bearer token for password-grant
 * credentials, and a users endpoint where portal users are created or updated. One lazily created
 * instance is shared through Instance. It keeps the token and the latest status values between
 * calls, so GetToken must obtain a token before CreateUser or UpdateUser for those requests to
 * carry authorization. Every call reloads endpoints and credentials from ConfigUtil and builds a
 * new HttpClient. Every request blocks the caller until the response arrives.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using torrelio.ReInf.Settings.Model;
using System.Net;
using Newtonsoft.Json;
using torrelio.ReInf.Settings.Utility;

namespace torrelio.ReInf.Settings.Service
{
    public class WebApiService
    {
        private string _accessToken;
        private ReinfWebApiData _webApiData;
        

        /// <summary>
        /// Guards only the lazy creation, so concurrent first reads of Instance get one object; the
        /// members below take no lock.
        /// </summary>
        private static readonly object Lock = new object();
        private static WebApiService _instance;

        public HttpStatusCode AuthStatusCode { get; set; }
        public HttpStatusCode UserStatusCode { get; set; }

        public ApiStatus UserApiStatus { get; set; }

        public string ApiMessage { get; set; }

        
        public static WebApiService Instance
        {
            get
            {
                lock (Lock)
                {
                    if (_instance == null)
                        _instance = new WebApiService();

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Each request method replaces this client through ConfigHttpClient before sending.
        /// </summary>
        HttpClient _client = new HttpClient();

        /// <summary>
        /// uriString must be an absolute URI or new Uri throws. A null or empty token leaves out
        /// the Authorization header.
        /// </summary>
        private void ConfigHttpClient(string contentType, string uriString, string authToken = null)
        {
            _client = new HttpClient();
            _client.BaseAddress = new Uri(uriString);
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));

            if (!string.IsNullOrEmpty(authToken))
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);

        }

        public Uri GetToken()
        {
            _webApiData = ConfigUtil.Instance.GetDataFromAppConfig();
            ConfigHttpClient(WebApiContentType.UrlEncoded, _webApiData.AuthBaseApi);

            // Resolved against AuthBaseApi: a base path ending in /auth/ posts to /auth/token, but
            // /auth without the trailing slash posts to /token.
            var request = new HttpRequestMessage(HttpMethod.Post, "token");
            request.Content = new StringContent(_webApiData.TokenRequestContent, Encoding.UTF8, WebApiContentType.UrlEncoded);

            // Result blocks the thread; a transport failure surfaces as an AggregateException.
            var response = _client.SendAsync(request).Result;

            AuthStatusCode = response.StatusCode;
            // On 400 or 404 the previous token is kept and the Location header is returned without
            // reading the body.
            if (!IsValidResquest(response.StatusCode, _webApiData.AuthBaseApi))
                return response.Headers.Location;

            var content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            dynamic data = JsonConvert.DeserializeObject(content);

            // Read from the parsed JSON through dynamic access and kept for later CreateUser and
            // UpdateUser calls.
            _accessToken = data.access_token;
            // The Location header is null when the server sends none.
            return response.Headers.Location;
        }

        public void CreateUser(ReinfUserPortal user)
        {
            _webApiData = ConfigUtil.Instance.GetDataFromAppConfig();
            ConfigHttpClient(WebApiContentType.JSon, _webApiData.UserBaseApi, _accessToken);
            // Set while the POST blocks; if sending throws, UserApiStatus stays SENDING.
            UserApiStatus = ApiStatus.SENDING;
            var response = _client.PostAsJsonAsync<ReinfUserPortal>("api/users", user).GetAwaiter().GetResult();

            UserApiStatus = GetApiStatus(response.StatusCode);
        }

        /// <summary>
        /// Only 200, 400 and 404 are told apart; every other status becomes UNDEFINED.
        /// </summary>
        private ApiStatus GetApiStatus(HttpStatusCode httpStatusCode)
        {
            if (httpStatusCode == HttpStatusCode.OK)
                return ApiStatus.OK;
            else if (httpStatusCode == HttpStatusCode.BadRequest)
                return ApiStatus.BADREQUEST;
            else if (httpStatusCode == HttpStatusCode.NotFound)
                return ApiStatus.NOTFOUND;
            else
                return ApiStatus.UNDEFINED;
        }

        public void UpdateUser(ReinfUserPortal user)
        {
            _webApiData = ConfigUtil.Instance.GetDataFromAppConfig();
            UserApiStatus = ApiStatus.SENDING;
            ConfigHttpClient(WebApiContentType.JSon, _webApiData.UserBaseApi, _accessToken);
            // Same path as CreateUser, sent with PUT instead of POST.
            var response = _client.PutAsJsonAsync<ReinfUserPortal>("api/users", user).GetAwaiter().GetResult();

            UserApiStatus = GetApiStatus(response.StatusCode);
        }

        /// <summary>
        /// For example, 401 or 500 returns true, so GetToken still tries to parse those bodies as a
        /// token response.
        /// </summary>
        private bool IsValidResquest(HttpStatusCode httpStatusCode, string apiUrl)
        {
            switch (httpStatusCode)
            {
                case HttpStatusCode.NotFound:
                    return false;
                case HttpStatusCode.BadRequest:
                    return false;
            }

            return true;
        }
    }
}
