/*
 * Marks an email value as plain or Base64-encoded; None is zero.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.Email
{
    public enum EncrypedTypeEnum
    {
        None = 0,
        Base64 = 1
    }
}
