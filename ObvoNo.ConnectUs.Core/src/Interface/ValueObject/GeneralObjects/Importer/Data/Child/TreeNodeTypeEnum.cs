/*
 * Tree node kinds: folders, packages, global or local data types, layouts and mappers; 0 means
 * none.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Data.Child
{
    public enum TreeNodeTypeEnum
    {
        None = 0,

        Folder = 1,

        Package = 2,

        GlobalDataType = 3,

        LocalDataType = 4,

        Layout = 5,

        Mapper = 6
    }
}
