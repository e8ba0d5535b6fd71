/*
 * Writes one message with the given entry type to the Windows event log under a fixed source name.
 */
using System.Diagnostics;

namespace torrelio.ReInf.Settings.Utility
{
    public class EventLogUtil
    {
        public static void WriteMessageOnEventViewer(string message, EventLogEntryType eventType)
        {
            EventLog eventLog = new EventLog();
            eventLog.Source = "Settings Reinf";
            eventLog.WriteEntry(message, eventType);
        }
    }
}
