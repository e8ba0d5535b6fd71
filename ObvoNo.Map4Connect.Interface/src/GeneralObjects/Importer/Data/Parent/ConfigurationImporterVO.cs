namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Data.Parent
{
    using System.Collections.Generic;

    /// <summary>
    /// The data importer vo.
    /// </summary>
    public class DataImporterVO
    {
        #region Public Fields

        /// <summary>
        /// The Folders.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.FolderVO> Folders;

        /// <summary>
        /// The Packages.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.PackageVO> Packages;

        /// <summary>
        /// The EmailTables.
        /// </summary>
        public List<ValueObject.Email.EmailTableVO> EmailTables;

        /// <summary>
        /// The LayoutTables.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.LayoutTableVO> LayoutTables;

        /// <summary>
        /// The MapperTables.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.MapperTableVO> MapperTables;

        /// <summary>
        /// The Users.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.UserVO> Users;

        /// <summary>
        /// The DataTypes.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.DataTypeVO> DataTypes;

        /// <summary>
        /// The Projects.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.ProjectVO> Projects;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataImporterVO"/> class.
        /// </summary>
        public DataImporterVO()
        {
            // Every collection starts empty, so an import that has none of a given kind still
            // produces usable lists.
            this.Folders = new List<ValueObject.GeneralObjects.Parent.FolderVO>();
            this.Packages = new List<ValueObject.GeneralObjects.Parent.PackageVO>();
            this.EmailTables = new List<ValueObject.Email.EmailTableVO>();
            this.LayoutTables = new List<ValueObject.GeneralObjects.Parent.LayoutTableVO>();
            this.MapperTables = new List<ValueObject.GeneralObjects.Parent.MapperTableVO>();
            this.Users = new List<ValueObject.GeneralObjects.Parent.UserVO>();
            this.DataTypes = new List<ValueObject.GeneralObjects.Parent.DataTypeVO>();
            this.Projects = new List<ValueObject.GeneralObjects.Parent.ProjectVO>();
        }

        #endregion
    }

    /// <summary>
    /// The importer exporter tree element vo.
    /// </summary>
    public class ImporterExporterTreeElementVO
    {
        #region Public Fields

        /// <summary>
        /// The ImporterExporterType.
        /// </summary>
        public ValueObject.GeneralObjects.Importer.Data.Child.ImporterExporterTypeEnum ImporterExporterType;

        /// <summary>
        /// The LayoutTable.
        /// </summary>
        public ValueObject.GeneralObjects.Parent.LayoutTableVO LayoutTable;

        /// <summary>
        /// The MapperTable.
        /// </summary>
        public ValueObject.GeneralObjects.Parent.MapperTableVO MapperTable;

        /// <summary>
        /// The DataType.
        /// </summary>
        public ValueObject.GeneralObjects.Parent.DataTypeVO DataType;

        /// <summary>
        /// The Folder.
        /// </summary>
        public ValueObject.GeneralObjects.Parent.FolderVO Folder;

        /// <summary>
        /// The Package.
        /// </summary>
        public ValueObject.GeneralObjects.Parent.PackageVO Package;

        /// <summary>
        /// The Users.
        /// </summary>
        public List<ValueObject.GeneralObjects.Parent.UserVO> Users;

        /// <summary>
        /// The Emails.
        /// </summary>
        public List<ValueObject.Email.EmailTableVO> Emails;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImporterExporterTreeElementVO"/> class.
        /// </summary>
        public ImporterExporterTreeElementVO()
        {
            // Starts as None. The Users and Emails lists stay null unless they are assigned.
            this.ImporterExporterType = ValueObject.GeneralObjects.Importer.Data.Child.ImporterExporterTypeEnum.None;
        }

        #endregion
    }
}
