/*
 * Filter on boolean results: both, true only, or false only.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum BooleanResultTypeEnum
    {
        Both = 0,

        True = 1,

        False = 2
    }
}
