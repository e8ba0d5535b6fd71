/*
 * Tracks email send attempts per file under a ControlEmail root. EmailAttempts and
 * IsToRemoveEmailsAttempts are the persisted lists. The two Changed lists are XmlIgnore and exist
 * only in memory. Each attempt records the file name, its directory, the attempt count and the
 * time of the last try.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.Email
{
    [XmlRoot("ControlEmail")]
    public class EmailSenderControlVO
    {
        [XmlArray("EmailAttempts")]
        [XmlArrayItem("EmailAttempt")]
        public List<EmailAttemptVO> EmailAttempts;
        [XmlIgnore]
        public List<EmailAttemptVO> ChangedEmailAttempts;

        [XmlArray("IsToRemoveEmailsAttempts")]
        [XmlArrayItem("IsToRemoveEmailAttempt")]
        public List<EmailAttemptVO> IsToRemoveEmailsAttempts;
        [XmlIgnore]
        public List<EmailAttemptVO> ChangedIsToRemoveEmailsAttempts;

        public EmailSenderControlVO()
        {
            this.EmailAttempts = new List<EmailAttemptVO>();
            this.IsToRemoveEmailsAttempts = new List<EmailAttemptVO>();

            this.ChangedIsToRemoveEmailsAttempts = new List<EmailAttemptVO>();
        }
    }

    public class EmailAttemptVO
    {
        [XmlElement("FileName")]
        public string FileName;

        [XmlElement("CurrentAttempt")]
        public int CurrentAttempt;

        [XmlElement("DateLastAttempt")]
        public DateTime LastDateAttempt;

        /// <summary>
        /// Stored under the element name PathName, not DirectoryPath.
        /// </summary>
        [XmlElement("PathName")]
        public string DirectoryPath;
    }
}
