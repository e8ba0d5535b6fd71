/*
 * Transformation outcome levels, ordered Success, Info, Warning, then Error.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others
{
    public enum TransformationResultTypeEnum
    {
        Success = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }
}
