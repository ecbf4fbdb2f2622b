namespace SendEmailList
{
    /// <summary>
    /// 定时发送修改实体
    /// </summary>
    public class SendEmailUpdateInfo
    {
        /// <summary>
        /// The first group holds the current values that identify the scheduled mail. The New*
        /// group holds the replacement values. SendEmailListID is not sent to the update procedure.
        /// </summary>
        private int _SendEmailListID;
        private int _ProjectID;
        private string _Marking;
        private string _ToEmails;
        private string _Subject;        

        private int _NewProjectID;
        private string _NewMarking;
        private string _NewFromEmailDisplayNames;        
        private string _NewSubject;
        private string _NewToEmails;
        private string _NewToEmailDisplayNames;
        private string _NewCcEmails;
        private string _NewBccEmails;
        private string _NewBody;
        private bool _NewIsBodyHtml;
        private System.Nullable<System.DateTime> _NewSendingTime;        
        private string _NewRemark;
        private string _AlertInfo;

        /// <summary>
        /// 发送邮件列表ID
        /// </summary>
        public int SendEmailListID
        {
            get { return _SendEmailListID; }
            set { _SendEmailListID = value; }
        }

        /// <summary>
        /// 项目ID
        /// </summary>
        public int ProjectID
        {
            get { return _ProjectID; }
            set { _ProjectID = value; }
        }

        /// <summary>
        /// 邮件发送标识
        /// </summary>
        public string Marking
        {
            // A null value reads back as "", so UpdateTimedSendingEmail can Trim without null
            // checks.
            get { if (this._Marking == null) { return ""; } return _Marking; }
            set { _Marking = value; }
        }

        /// <summary>
        /// 邮件发送地址;分隔
        /// </summary>
        public string ToEmails
        {
            get { if (this._ToEmails == null) { return ""; } return _ToEmails; }
            set { _ToEmails = value; }

        }

        /// <summary>
        /// 邮件标题
        /// </summary>
        public string Subject
        {
            get { if (this._Subject == null) { return ""; } return _Subject; }
            set { _Subject = value; }
        }

        /// <summary>
        /// 新项目ID
        /// </summary>
        public int NewProjectID
        {
            // This is checked against ProjectID during validation. The value is passed to the
            // procedure unchanged.
            get { return _NewProjectID; }
            set { _NewProjectID = value; }
        }

        /// <summary>
        /// 新邮件发送标识
        /// </summary>
        public string NewMarking
        {
            // This is neither trimmed nor validated before being stored.
            get { if (this._NewMarking == null) { return ""; } return _NewMarking; }
            set { _NewMarking = value; }
        }

        /// <summary>
        /// 发件人 用;隔开
        /// </summary>
        public string NewFromEmailDisplayNames
        {
            get { if (this._NewFromEmailDisplayNames == null) { return ""; } return _NewFromEmailDisplayNames; }
            set { _NewFromEmailDisplayNames = value; }
        }
        
        /// <summary>
        /// 新邮件标题
        /// </summary>
        public string NewSubject
        {
            get { if (this._NewSubject == null) { return ""; } return _NewSubject; }
            set { _NewSubject = value; }
        }

        /// <summary>
        /// 新收件人邮箱 用;隔开
        /// </summary>
        public string NewToEmails
        {
            get { if (this._NewToEmails == null) { return ""; } return _NewToEmails; }
            set { _NewToEmails = value; }
        }

        /// <summary>
        /// 新收件人  用;隔开
        /// </summary>
        public string NewToEmailDisplayNames
        {
            get { if (this._NewToEmailDisplayNames == null) { return ""; } return _NewToEmailDisplayNames; }
            set { _NewToEmailDisplayNames = value; }
        }

        /// <summary>
        /// 新抄送邮箱  用;隔开
        /// </summary>
        public string NewCcEmails
        {
            get { if (this._NewCcEmails == null) { return ""; } return _NewCcEmails; }
            set { _NewCcEmails = value; }
        }

        /// <summary>
        /// 新密送邮箱  用;隔开
        /// </summary>
        public string NewBccEmails
        {
            get { if (this._NewBccEmails == null) { return ""; } return _NewBccEmails; }
            set { _NewBccEmails = value; }
        }
        
        /// <summary>
        /// 新内容
        /// </summary>
        public string NewBody
        {
            get { if (this._NewBody == null) { return ""; } return _NewBody; }
            set { _NewBody = value; }
        }

        /// <summary>
        /// 是否HTML内容
        /// </summary>
        public bool NewIsBodyHtml
        {
            get { return _NewIsBodyHtml; }
            set { _NewIsBodyHtml = value; }
        }
        
        /// <summary>
        /// 新计划发送时间
        /// </summary>
        public System.Nullable<System.DateTime> NewSendingTime
        {
            // UpdateTimedSendingEmail does not validate this value. It is passed to the procedure
            // as is.
            get { return _NewSendingTime; }
            set { _NewSendingTime = value; }
        }
        
        /// <summary>
        /// 新备注
        /// </summary>
        public string NewRemark
        {
            get { if (this._NewRemark == null) { return ""; } return _NewRemark; }
            set { _NewRemark = value; }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string AlertInfo
        {
            get { if (this._AlertInfo == null) { return ""; } return _AlertInfo; }
            // Unlike SendEmailInfo.AlertInfo, the setter is public, but the BLL overwrites the
            // value on every update call.
            set { _AlertInfo = value; }
        }
    }
}
