/*
 * Base for objects that belong to a project or are global. It keeps the rule that a missing or
 * non-positive project id means global.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public abstract class ObjectWithProjectVO
    {
        [System.Xml.Serialization.XmlAttribute("Global")]
        public bool IsGlobal;

        private Int64? _projectId;

        [System.Xml.Serialization.XmlElement("ProjectId")]
        public Int64? ProjectId
        {
            get { return _projectId; }
            set
            {
                // A value of 0 or -5 becomes null, and null stays null, since comparing null gives
                // false. Null then forces IsGlobal to true, while a positive id leaves IsGlobal as
                // it was.
                _projectId = value < 1 ? null : value;
                if (!_projectId.HasValue)
                    IsGlobal = true;
            }
        }

        /// <summary>
        /// IsGlobal is first computed from the id held before the call. Then the new id is
        /// assigned, and a null project or an Id below 1 makes the setter force IsGlobal true
        /// anyway.
        /// </summary>
        public void SetIsGlobal(ProjectVO project)
        {
            IsGlobal = _projectId < 1 || !_projectId.HasValue;
            ProjectId = project?.Id;
        }
    }
}
