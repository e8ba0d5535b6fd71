/*
 * Root object that XmlSerializer reads and writes as the ConfigurationData document, holding
 * projects, checkout items, histories, layouts, mappers, data types, folders, packages, users and
 * e-mail entries. Layouts, mappers and e-mails each appear twice. The table lists are serialized,
 * while the XmlIgnore lists of LayoutVO, MapperVO and EmailCredentialVO are never written or read,
 * so other code has to fill them in memory.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.Email;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.Configuration
{
    [XmlRoot("ConfigurationData")]
    public class ConfigurationDataVO
    {
        [XmlElement("ConfigurationDataType")]
        public ConfigurationDataTypeEnum ConfigurationDataType;

        /// <summary>
        /// XmlElement on a list writes each project as a repeated Projects element directly under
        /// the root, with no wrapping element. EmailTables below is handled the same way.
        /// </summary>
        [XmlElement("Projects")]
        public List<ProjectVO> Projects;

        [XmlArray("ProjectCheckoutItens")]
        [XmlArrayItem("ProjectCheckoutItem")]
        public List<ProjectCheckoutItemVO> ProjectCheckoutItens;

        [XmlArray("Histories")]
        [XmlArrayItem("History")]
        public List<HistoryVO> Histories;

        [XmlArray("Layouts")]
        [XmlArrayItem("Layout")]
        public List<LayoutTableVO> LayoutTables;

        [XmlIgnore]
        public List<LayoutVO> Layouts;

        [XmlArray("Mappers")]
        [XmlArrayItem("Mapper")]
        public List<MapperTableVO> MapperTables;

        [XmlIgnore]
        public List<MapperVO> Mappers;

        [XmlArray("DataTypes")]
        [XmlArrayItem("DataType")]
        public List<DataTypeVO> DataTypes;

        [XmlArray("Folders")]
        [XmlArrayItem("Folder")]
        public List<FolderVO> Folders;

        [XmlArray("Packages")]
        [XmlArrayItem("Package")]
        public List<PackageVO> Packages;

        [XmlArray("Users")]
        [XmlArrayItem("User")]
        public List<UserVO> Users;

        [XmlElement("Emails")]
        public List<EmailTableVO> EmailTables;

        [XmlIgnore]
        public List<EmailCredentialVO> Emails;

        /// <summary>
        /// Every list except Histories starts empty. Histories stays null on a fresh instance.
        /// </summary>
        public ConfigurationDataVO()
        {
            DataTypes = new List<DataTypeVO>();
            Folders = new List<FolderVO>();
            LayoutTables = new List<LayoutTableVO>();
            Layouts = new List<LayoutVO>();
            MapperTables = new List<MapperTableVO>();
            Mappers = new List<MapperVO>();
            Packages = new List<PackageVO>();
            Users = new List<UserVO>();
            EmailTables = new List<EmailTableVO>();
            Emails = new List<EmailCredentialVO>();
            Projects = new List<ProjectVO>();
            ProjectCheckoutItens = new List<ProjectCheckoutItemVO>();
        }
    }
}
