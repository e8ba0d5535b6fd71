/*
 * Root item kinds for import and export, from data types to timer executors, with 0 meaning none.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Data.Child
{
    public enum ImporterExporterTypeEnum
    {
        None = 0,

        DataTypeRoot = 1,

        LayoutRoot = 2,

        MapperRoot = 3,

        MapControlRoot = 4,

        TargetLigationRoot = 5,

        ActionProcessRoot = 6,

        TimerExecutorRoot = 7
    }
}
