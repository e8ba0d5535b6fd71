/*
 * Kind of item: data type, layout or mapper, with None as -1.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    public enum ElementItemTypeEnum
    {
        None     = -1,
        DataType =  0,
        Layout   =  1,
        Mapper   =  2
    }
}
