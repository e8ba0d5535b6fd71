/*
 * A project with id, guid, name, workspace directory and dates. XmlInclude lets a CounterProjectVO
 * be serialized where a ProjectVO is expected. GlobalWorkspace builds a fixed relative path, and
 * CopyValues copies all seven fields onto another project.
 */
using System;
using System.IO;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    [System.Xml.Serialization.XmlInclude(typeof(CounterProjectVO))]
    public class ProjectVO
    {
        [System.Xml.Serialization.XmlElement("Id")]
        public int Id;

        [System.Xml.Serialization.XmlElement("IdentifierGuid")]
        public string IdentifierGuid;

        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description;

        [System.Xml.Serialization.XmlElement("WorkspaceDirectory")]
        public string WorkspaceDirectory;

        [System.Xml.Serialization.XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        [System.Xml.Serialization.XmlElement("CreatedDate")]
        public DateTime CreatedDate;

        /// <summary>
        /// Relative path; with the platform separator it reads Workspace\ObvoNo\Interno\Global on
        /// Windows.
        /// </summary>
        public static string GlobalWorkspace() 
            => Path.Combine("Workspace", "ObvoNo", "Interno", "Global");

        /// <summary>
        /// Copies only fields declared in ProjectVO; if both objects are CounterProjectVO, the
        /// target's Layouts and Mappers stay unchanged.
        /// </summary>
        public static void CopyValues(ProjectVO source, ProjectVO target)
        {
            target.CreatedDate = source.CreatedDate;
            target.Description = source.Description;
            target.Id = source.Id;
            target.IdentifierGuid = source.IdentifierGuid;
            target.LastUpdateDate = source.LastUpdateDate;
            target.Name = source.Name;
            target.WorkspaceDirectory = source.WorkspaceDirectory;
        }
    }
}
