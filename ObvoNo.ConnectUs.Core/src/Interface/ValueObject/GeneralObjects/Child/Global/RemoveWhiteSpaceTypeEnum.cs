using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public enum RemoveWhiteSpaceTypeEnum
    {
        All = 0,

        Right = 1,

        Left = 2,

        Nothing = 3,

        // Older names of All (same value), for callers written against them.
        Both = All,

        BothSides = All
    }
}
