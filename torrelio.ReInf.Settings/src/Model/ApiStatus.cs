/*
 * Named API states numbered from one, so a zero default matches none.
 */
namespace torrelio.ReInf.Settings.Model
{
#pragma warning disable SA1649
    public enum ApiStatus
#pragma warning restore SA1649
    {
        OK = 1,
        NOTFOUND = 2,
        BADREQUEST = 3,
        SENDING = 4,
        UNDEFINED = 5
    }
}
