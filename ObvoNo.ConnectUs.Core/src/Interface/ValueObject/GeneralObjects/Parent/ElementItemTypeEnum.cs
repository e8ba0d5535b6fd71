/*
 * Kind of item: data type, layout, mapper or connector, with -1 meaning none.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum ElementItemTypeEnum
    {
        None = -1,

        DataType = 0,

        Layout = 1,

        Mapper = 2,

        Connector = 3
    }
}
