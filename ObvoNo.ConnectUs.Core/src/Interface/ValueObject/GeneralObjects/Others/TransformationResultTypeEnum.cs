/*
 * Success is 1 and Error is 2, so a default value of 0 matches neither.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Others
{
    public enum TransformationResultTypeEnum
    {
        Success = 1,

        Error = 2
    }
}
