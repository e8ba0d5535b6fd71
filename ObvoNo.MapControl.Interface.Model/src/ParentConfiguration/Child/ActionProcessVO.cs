/*
 * An action process entry with the inherited id and name, plus a description, a class name,
 * follow-up process execution and connector data. Both identifier fields and the recovery flag are
 * XmlIgnore and are set at run time.
 */
#region Using

using System;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.Base;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;
using ObvoNo.MapControl.Interface.Model.General.Others;

#endregion

namespace ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child
{
    public class ActionProcessVO : BaseVO
    {
        [XmlElement("Description")]
        public string Description;
        [XmlElement("ClassName")]
        public string ClassName;
        [XmlElement("ProcessExecution")]
        public ProcessExecutionVO ProcessExecution;
        [XmlElement("ConnectorData")]
        public CData ConnectorData;

        [XmlIgnore]
        public Guid MapConnectorIdentifier;

        [XmlIgnore]
        public string Map4ConnectProjectIdentifier;

        /// <summary>
        /// volatile, so a change to the recovering flag made on one thread is seen by reads on
        /// other threads without a lock.
        /// </summary>
        [XmlIgnore]
        private volatile bool _inRecovering = false;

        [XmlIgnore]
        public bool InRecovering
        {
            get
            {
                return _inRecovering;
            }
            set
            {
                _inRecovering = value;
            }
        }
    }
}
