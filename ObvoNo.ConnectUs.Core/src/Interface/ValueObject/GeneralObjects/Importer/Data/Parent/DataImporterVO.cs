/*
 * Container for the data moved by an import: folders, packages, email, layout, mapper, map control
 * and map connector tables, users, data types and projects. Every collection is created empty so
 * that callers can add to it at once.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Email;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Data.Parent
{
    public class DataImporterVO
    {
        public List<FolderVO> Folders;
        public List<PackageVO> Packages;
        public List<EmailTableVO> EmailTables;
        public List<LayoutTableVO> LayoutTables;
        public List<MapperTableVO> MapperTables;
        public List<UserVO> Users;
        public DataTypeVO[] DataTypes; //Todos os tipos de dados que a aplicação trabalha
        public List<MapControlTableVO> MapControlTables;
        public List<MapConnectorTableVO> MapConnectorTables;
        public List<ProjectVO> Projects;

        public DataImporterVO()
        {
            this.Folders = new List<FolderVO>();
            this.Packages = new List<PackageVO>();
            this.EmailTables = new List<EmailTableVO>();
            this.LayoutTables = new List<LayoutTableVO>();
            this.MapperTables = new List<MapperTableVO>();
            this.Users = new List<UserVO>();
            // An array rather than a list, so adding data types means assigning a new array.
            this.DataTypes = new DataTypeVO[] { };
            this.MapControlTables = new List<MapControlTableVO>();
            this.MapConnectorTables = new List<MapConnectorTableVO>();
            this.Projects = new List<ProjectVO>();
        }
    }
}
