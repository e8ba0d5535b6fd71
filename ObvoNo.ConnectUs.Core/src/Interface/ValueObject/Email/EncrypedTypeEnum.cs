/*
 * Choice between no transformation (0) and Base64 (1).
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Email
{
    public enum EncrypedTypeEnum
    {
        None = 0,

        Base64 = 1
    }
}
