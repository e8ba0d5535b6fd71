/*
 * Kind of root an import or export works from: data types, layouts, mappers, or none.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Data.Child
{
    public enum ImporterExporterTypeEnum
    {
        None            = 0,
        DataTypeRoot    = 1,
        LayoutRoot      = 2,
        MapperRoot      = 3
    }
}
