/*
 * Kind of validation error, numbered from 0, with -1 meaning none.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others
{
    public enum ValidationKindErrorEnum
    {
        None = -1,

        ValidationAndProcess = 0,

        InvalidContent = 1,

        InvalidDataOnLayoutMapper = 2
    }
}
