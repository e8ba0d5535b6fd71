/*
 * Left or right alignment, with Left as the zero default.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public enum AlignmentTypeEnum
    {
        Left = 0,

        Right = 1
    }
}
