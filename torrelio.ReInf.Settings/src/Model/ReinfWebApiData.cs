/*
 * Holds the auth and user API base addresses and the login credentials, and builds the
 * form-encoded body for a password-grant token request from them.
 */
namespace torrelio.ReInf.Settings.Model
{
    public class ReinfWebApiData
    {
        /// <summary>
        /// {0} takes the email and {1} the password. A template assigned through
        /// TokenRequestContent replaces this one and must keep both placeholders.
        /// </summary>
        private string _tokenRequestContent = "grant_type=password&username={0}&client_id=YOUR_CLIENT_ID&password={1}";
        private bool _isAlreadySet;

        public string AuthBaseApi { get; set; }

        public string UserBaseApi { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string TokenRequestContent
        {
            // The template is formatted on every read with the current Email and Password,
            // each form-encoded.
            get { return string.Format(_tokenRequestContent, System.Uri.EscapeDataString(Email ?? string.Empty), System.Uri.EscapeDataString(Password ?? string.Empty)); }
            set { _tokenRequestContent = value; }
        }


        /// <summary>
        /// Recomputed on every read: true only when AuthBaseApi, UserBaseApi, Email and Password
        /// are all non-empty.
        /// </summary>
        public bool IsAlreadySet
        {
            get
            {
                return (string.IsNullOrEmpty(AuthBaseApi)
                        || string.IsNullOrEmpty(UserBaseApi)
                        || string.IsNullOrEmpty(Email)
                        || string.IsNullOrEmpty(Password))
                    ? false
                    : true;
            }
            set { _isAlreadySet = value; }
        }
    }
}
