/*
 * Carries two groups of email list values plus an AlertInfo text. One group is SendEmailListID,
 * ProjectID, Marking, ToEmails and Subject; the other holds their New-prefixed counterparts. Every
 * member is a plain get/set pair with no flags or checks, so an unassigned member reads as its
 * type's default.
 */
using System;

namespace SendEmailList
{
    public class SendEmailUpdateInfo
    {
        private int _SendEmailListID;

        /// <summary>
        /// 发送邮件列表ID
        /// </summary>
        public int SendEmailListID
        {
            get { return _SendEmailListID; }
            set { _SendEmailListID = value; }
        }

        /// <summary>
        /// No range check: any int, including 0 or a negative one, is stored as given.
        /// </summary>
        private int projectId;

        public int ProjectID
        {
            get { return projectId; }
            set { projectId = value; }
        }
        private string marking;

        public string Marking
        {
            get { return marking; }
            set { marking = value; }
        }
        private string toEmails;

        public string ToEmails
        {
            get { return toEmails; }
            set { toEmails = value; }
        }
        private string subject;

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        private int newProjectID;

        /// <summary>
        /// An unassigned NewProjectID reads 0, the same as an explicit 0.
        /// </summary>
        public int NewProjectID
        {
            get { return newProjectID; }
            set { newProjectID = value; }
        }
        private string newMarking;

        public string NewMarking
        {
            get { return newMarking; }
            set { newMarking = value; }
        }
        private string newFromDisplayName;

        /// <summary>
        /// The property name differs from its backing field name; NewToEmails,
        /// NewToEmailDisplayNames, NewCcEmails and NewBccEmails likewise sit on fields with other
        /// names.
        /// </summary>
        public string NewFromEmailDisplayNames
        {
            get { return newFromDisplayName; }
            set { newFromDisplayName = value; }
        }
        private string newSubject;

        public string NewSubject
        {
            get { return newSubject; }
            set { newSubject = value; }
        }
        private string newToEmail;

        public string NewToEmails
        {
            get { return newToEmail; }
            set { newToEmail = value; }
        }
        private string newToName;

        public string NewToEmailDisplayNames
        {
            get { return newToName; }
            set { newToName = value; }
        }
        private string newCcEmail;

        public string NewCcEmails
        {
            get { return newCcEmail; }
            set { newCcEmail = value; }
        }
        private string newBccEmail;

        public string NewBccEmails
        {
            get { return newBccEmail; }
            set { newBccEmail = value; }
        }
        private string newBody;

        public string NewBody
        {
            get { return newBody; }
            set { newBody = value; }
        }
        private bool newIsBodyHtml;

        /// <summary>
        /// With no flag, false may mean either not given or given as false.
        /// </summary>
        public bool NewIsBodyHtml
        {
            get { return newIsBodyHtml; }
            set { newIsBodyHtml = value; }
        }
        private DateTime newSendingTime;

        /// <summary>
        /// When unassigned, this reads DateTime.MinValue.
        /// </summary>
        public DateTime NewSendingTime
        {
            get { return newSendingTime; }
            set { newSendingTime = value; }
        }
        private string newRemark;

        public string NewRemark
        {
            get { return newRemark; }
            set { newRemark = value; }
        }

        private string alertInfo;

        public string AlertInfo
        {
            get { return alertInfo; }
            // Only code in the same assembly can write AlertInfo; other callers can read it but
            // not set it.
            internal set { alertInfo = value; }
        }
    }
}
