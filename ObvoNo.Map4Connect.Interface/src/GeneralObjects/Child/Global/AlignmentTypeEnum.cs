/*
 * Left or right alignment choice; Left is the zero default.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
    public enum AlignmentTypeEnum
    {
        Left = 0,
        Right = 1
    }
}
