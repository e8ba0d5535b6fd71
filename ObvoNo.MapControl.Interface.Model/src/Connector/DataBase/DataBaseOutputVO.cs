/*
 * Output-side database settings built on the shared connection base. They add command text, a
 * follow-up command, a flag for saving row by row, and process execution links.
 */
#region Using

using System;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;
using ObvoNo.MapControl.Interface.Model.Connector.DataBase.Child;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.DataBase
{
    public class DataBaseOutputVO : DataBaseInputOutputVO
    {
        [XmlElement("IsSaveByRow")]
        public bool IsSaveByRow;
        [XmlElement("CommandText")]
        public string CommandText;
        [XmlElement("PosExecuteCommandText")]
        public string PosExecuteCommandText;
       [XmlElement("ProcessExecution")]
        public ProcessExecutionVO ProcessExecution;
        /// <summary>
        /// Excluded from the XML, so it stays Guid.Empty after loading until it is set at run time.
        /// </summary>
        [XmlIgnore]
        public Guid ActionProcessGuid;
    }
}
