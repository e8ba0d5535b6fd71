/*
 * Kinds of node in the importer's data tree: folders, packages, global or local data types,
 * layouts and mappers, with None as zero.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Data.Child
{
    public enum TreeNodeTypeEnum
    {
        None               = 0,
        Folder             = 1,
        Package            = 2,
        GlobalDataType     = 3,
        LocalDataType      = 4,
        Layout             = 5,
        Mapper             = 6
    }
}
