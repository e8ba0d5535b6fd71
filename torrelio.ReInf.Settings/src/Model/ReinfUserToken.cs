/*
 * Holds one access token string under a snake-case property name.
 */
namespace torrelio.ReInf.Settings.Model
{
    public class ReinfUserToken
    {
        public string access_token { get; set; }
    }
}
