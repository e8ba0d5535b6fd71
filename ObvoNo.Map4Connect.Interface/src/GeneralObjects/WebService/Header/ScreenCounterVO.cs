/*
 * Thirteen integer counters, one for each named screen from Home to History; all start at zero,
 * and the class has no logic.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class ScreenCounterVO
    {
        public int Home;
        public int Configurations;
        public int Projects;
        public int Users;
        public int DataTypes;
        public int LayoutMappers;
        public int Connectors;
        public int ImportFiles;
        public int ImportSFC;
        public int ImportGLC;
        public int DataImport;
        public int DataExport;
        public int History;
    }
}
