/*
 * Which boolean a data type accepts: Both allows either value, while True or False allows only
 * that value.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public enum BooleanResultTypeEnum
    {
        Both = 0,
        True = 1,
        False = 2
    }
}
