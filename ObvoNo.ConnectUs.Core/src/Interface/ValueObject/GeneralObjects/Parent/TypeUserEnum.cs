/*
 * User access levels, rising from read-only to administrator.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum TypeUserEnum
    {
        OnlyRead = 0,

        ReadAndWrite = 1,

        Administrator = 2
    }
}
