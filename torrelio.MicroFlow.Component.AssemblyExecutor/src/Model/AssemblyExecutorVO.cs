/*
 * XML-serialized configuration for the assembly executor: the assembly and class to load, plus an
 * ordered list of parameter entries that each pair a ParamTypeEnum with its rule text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using torrelio.MicroFlow.Model;
using torrelio.MicroFlow.Model.Components;

namespace torrelio.MicroFlow.Component.AssemblyExecutor.Model
{
    [XmlRoot]
    public class AssemblyExecutorVO
    {
        [XmlElement]
        public string AssemblyName { get; set; }

        [XmlElement]
        public string ClassName { get; set; }

        /// <summary>
        /// Entry order is kept and becomes the position of each resolved argument.
        /// </summary>
        [XmlArray]
        public List<AssemblyParameter> AssemblyParameters { get; set; }
    }

    public class AssemblyParameter
    {
        [XmlElement]
        public ParamTypeEnum ParamType;

        [XmlElement]
        public string ParamRule;
    }
}
