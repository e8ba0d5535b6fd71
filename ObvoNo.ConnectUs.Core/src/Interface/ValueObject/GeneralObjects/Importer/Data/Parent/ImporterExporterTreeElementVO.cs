/*
 * One node of an import and export tree, which carries a type and references to the layout,
 * mapper, data type, folder, package, users, emails, map control or map connector it stands for.
 * The type starts as None, and every reference, including the two lists, stays null until set.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Email;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Data.Child;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Data.Parent
{
    public class ImporterExporterTreeElementVO
    {
        public ImporterExporterTypeEnum ImporterExporterType;
        public LayoutTableVO LayoutTable;
        public MapperTableVO MapperTable;
        public DataTypeVO DataType;
        public FolderVO Folder;
        public PackageVO Package;
        public List<UserVO> Users;
        public List<EmailTableVO> Emails;
        public MapControlTableVO MapControlTable;
        public MapConnectorTableVO MapConnectorTable;

        public ImporterExporterTreeElementVO()
            : base()
        {
            this.ImporterExporterType = ImporterExporterTypeEnum.None;
        }
    }
}
