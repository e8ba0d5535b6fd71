/*
 * Change kind: insert, update or delete, with -1 meaning none.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum TypeChangeEnum
    {
        None = -1,

        Insert = 0,

        Update = 1,

        Delete = 2
    }
}
