/*
 * Public carrier for one outgoing mail. Callers fill the request fields, and
 * SendingEmailList.Insert fills SendEmailListID, SendStatus, SendDate, CreateDate and AlertInfo on
 * the same object. Those result properties, except SendStatus, have internal setters, so code
 * outside this assembly can read them but not set them. Every string getter returns "" instead of
 * null, which lets the business layer Trim each field without null checks.
 */
namespace SendEmailList
{
    /// <summary>
    /// 发送邮箱信息
    /// </summary>
    public class SendEmailInfo
    {        
        /// <summary>
        /// Set to the id from the insert, or to -9999 when validation fails.
        /// </summary>
        private int _SendEmailListID;

        /// <summary>
        /// 唯一标识
        /// </summary>
        public int SendEmailListID
        {
          get { return _SendEmailListID; }
          internal set { _SendEmailListID = value; }
        }

        private int _ProjectID;
        /// <summary>
        /// 项目(公司)
        /// </summary>
        public int ProjectID
        {
          get { return _ProjectID; }
          set { _ProjectID = value; }
        }

        private string _Marking;
        /// <summary>
        /// 标识
        /// </summary>
        public string Marking
        {
          get { if (this._Marking == null) { return ""; } return _Marking; }
          set { _Marking = value; }
        }

        private string _FromEmailDisplayNames;
        /// <summary>
        /// 发件人 用;隔开
        /// </summary>
        public string FromEmailDisplayNames
        {
            // A null field is reported as "". Assigning null or "" reads back the same way.
            get { if (this._FromEmailDisplayNames == null) { return ""; } return _FromEmailDisplayNames; }
            set { _FromEmailDisplayNames = value; }
        }

        private string _Subject;
        /// <summary>
        /// 主题
        /// </summary>
        public string Subject
        {
          get { if (this._Subject == null) { return ""; } return _Subject; }
          set { _Subject = value; }
        }

        private string _ToEmails;
        /// <summary>
        /// 收件人邮箱 用;隔开
        /// </summary>
        public string ToEmails
        {
          // Several addresses are separated by ';'. Leading and trailing separators are ignored
          // when the list is checked, and every other entry must be a valid address.
          get { if (this._ToEmails == null) { return ""; } return _ToEmails; }
          set { _ToEmails = value; }
        }

        private string _ToEmailDisplayNames;
        /// <summary>
        /// 收件人  用;隔开
        /// </summary>
        public string ToEmailDisplayNames
        {
          get { if (this._ToEmailDisplayNames == null){ return "";} return _ToEmailDisplayNames; }
          set { _ToEmailDisplayNames = value; }
        }

        private string _CcEmails;
        /// <summary>
        /// 抄送邮箱  用;隔开
        /// </summary>
        public string CcEmails
        {
          get { if (this._CcEmails == null) { return ""; } return _CcEmails; }
          set { _CcEmails = value; }
        }

        private string _BccEmails;
        /// <summary>
        /// 密送邮箱  用;隔开
        /// </summary>
        public string BccEmails
        {
          get { if (this._BccEmails == null) { return ""; } return _BccEmails; }
          set { _BccEmails = value; }
        }

        private string _Body;
        /// <summary>
        /// 内容
        /// </summary>
        public string Body
        {
          // Body is the only text field not trimmed before storage, so leading whitespace and line
          // breaks are kept.
          get { if (this._Body == null) { return ""; } return _Body; }
          set { _Body = value; }
        }
        
        private bool _IsBodyHtml;
        /// <summary>
        /// 是否HTML内容
        /// </summary>
        public bool IsBodyHtml
        {
          get { return _IsBodyHtml; }
          set { _IsBodyHtml = value; }
        }

        /// <summary>
        /// Cast to int when stored. Value 1 means scheduled sending, and then SendingTime is
        /// required.
        /// </summary>
        private EmailSendType _SendType;
        /// <summary>
        /// 发送类型
        /// </summary>
        public EmailSendType SendType
        {
          get { return _SendType; }
          set { _SendType = value; }
        }
       
        /// <summary>
        /// Null means no scheduled time. It is stored as DateTime.MinValue and written to the
        /// database as NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _SendingTime;
        /// <summary>
        /// 计划发送时间
        /// </summary>
        public System.Nullable<System.DateTime> SendingTime
        {
          get { return _SendingTime; }
          set { _SendingTime = value; }
        }

        /// <summary>
        /// Filled only after a send attempt. Otherwise it stays at its default value.
        /// </summary>
        private System.DateTime _SendDate;
        /// <summary>
        /// 发送时间
        /// </summary>
        public System.DateTime SendDate
        {
          get { return _SendDate; }
          internal set { _SendDate = value; }
        }

        /// <summary>
        /// Publicly settable, but Insert overwrites it with the stored status, so a value set
        /// before the call is not kept.
        /// </summary>
        private EmailSendStatus _SendStatus;
        /// <summary>
        /// 发送状态
        /// </summary>
        public EmailSendStatus SendStatus
        {
          get { return _SendStatus; }
          set { _SendStatus = value; }
        }

        private string _ApplyUser;
        /// <summary>
        /// 申请人
        /// </summary>
        public string ApplyUser
        {
          get { if (this._ApplyUser == null) { return ""; } return _ApplyUser; }
          set { _ApplyUser = value; }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
          get { if (this._Remark == null) { return ""; } return _Remark; }
          set { _Remark = value; }
        }

        private System.DateTime _CreateDate;
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime CreateDate
        {
          get { return _CreateDate; }          
          internal set { _CreateDate = value; }
        }

        /// <summary>
        /// Holds either the validation messages, one per line, or the send and insert outcome
        /// messages.
        /// </summary>
        private string _AlertInfo;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string AlertInfo
        {
          get { if (this._AlertInfo == null) { return ""; } return _AlertInfo; }
          internal set { _AlertInfo = value; }
        }
    }
}
