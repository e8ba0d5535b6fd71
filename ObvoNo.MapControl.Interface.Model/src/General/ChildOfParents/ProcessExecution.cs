/*
 * Describes follow-up execution targets: linked targets by Guid, an assembly and method to call
 * together with a mapper, and mappers each paired with a validation regular expression. All three
 * members are properties marked DefaultValue(null).
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.ChildOfParents
{
    public class ProcessExecutionVO
    {
        /// <summary>
        /// DefaultValue(null) makes XmlSerializer leave these members out of the output when they
        /// are null.
        /// </summary>
        [XmlArray("TargetLigationList")]
        [DefaultValue(null)]
        [XmlArrayItem("Guid")]
        public List<Guid> TargetLigationList { get; set; }
        [XmlElement("AssemblyInfo")]
        [DefaultValue(null)]
        public AssemblyInfo AssemblyInfo { get; set; }
        [DefaultValue(null)]
        [XmlArrayItem("TargetMapper")]
        [XmlArray("TargetMappers")]
        public List<TargetMapperVO> TargetMappers { get; set; }
    }

    public class AssemblyInfo
    {
        [XmlElement("AssemblyName")]
        public string AssemblyName;
        [XmlElement("MethodName")]
        public string MethodName;
        [XmlElement("MapperGuid")]
        public string MapperGuid;
    }

    public class TargetMapperVO
    {
        [XmlElement("RegexValidateValue")]
        public string RegexValidateValue;
        [XmlElement("MapperGuid")]
        public string MapperGuid;
    }
}
