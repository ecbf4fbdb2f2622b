/*
 * Read-only result record for one queued email: every property has a public getter and an internal
 * setter, so only code in this assembly fills it. String getters return an empty string instead of
 * null, while IDs, dates and enum properties fall back to their type defaults when never set.
 */
using System;

namespace SendEmailList
{
    public class SendEmailQueryResultInfo
    {
        /// <summary>
        /// Defaults to 0 when never set.
        /// </summary>
        private int _SendEmailListID;
        /// <summary>
        /// 查询访问量Id
        /// </summary>
        public int SendEmailListID
        {
          get { return _SendEmailListID; }
          internal set { _SendEmailListID = value; }
        }

        private string _ProjectName;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName
        {
          get { return _ProjectName ?? ""; }
          internal set { _ProjectName = value; }
        }

        private string _Marking;
        /// <summary>
        /// 备注
        /// </summary>
        public string Marking
        {
          get { return _Marking ?? ""; }
          internal set { _Marking = value; }
        }

        /// <summary>
        /// Backing field names differ from the public names: FromName stores _FromEmailDisplayName,
        /// ToEmail stores _ToEmails and ToName stores _ToEmailDisplayName. Anything that sets
        /// values by name through reflection must use the public names.
        /// </summary>
        private string _FromEmailDisplayName;
        /// <summary>
        /// 发送人姓名
        /// </summary>
        public string FromName
        {
          get { return _FromEmailDisplayName ?? ""; }
          internal set { _FromEmailDisplayName = value; }
        }

        private string _Subject;
        /// <summary>
        /// 邮件主题
        /// </summary>
        public string Subject
        {
          get { return _Subject ?? ""; }
          internal set { _Subject = value; }
        }

        /// <summary>
        /// ToEmail holds whatever string it was given; nothing here splits or checks multiple
        /// addresses.
        /// </summary>
        private string _ToEmails;
        /// <summary>
        /// 收件箱
        /// </summary>
        public string ToEmail
        {
          get { return _ToEmails ?? ""; }
          internal set { _ToEmails = value; }
        }

        private string _ToEmailDisplayName;
        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string ToName
        {
          get { return _ToEmailDisplayName ?? ""; }
          internal set { _ToEmailDisplayName = value; }
        }

        private string _CcEmail;
        /// <summary>
        /// 抄送
        /// </summary>
        public string CcEmail
        {
          get { return _CcEmail ?? ""; }
          internal set { _CcEmail = value; }
        }

        private string _BccEmail;
        /// <summary>
        /// 密送
        /// </summary>
        public string BccEmail
        {
          get { return _BccEmail ?? ""; }
          internal set { _BccEmail = value; }
        }

        /// <summary>
        /// When never set, this holds the enum's zero value.
        /// </summary>
        private EmailSendType _SendType;
        /// <summary>
        /// 邮件发送类型
        /// </summary>
        public EmailSendType SendType
        {
          get { return _SendType; }
          internal set { _SendType = value; }
        }

        /// <summary>
        /// SendingTime is nullable, so a missing send time stays null, while SendDate is not
        /// nullable and defaults to DateTime.MinValue.
        /// </summary>
        private DateTime? _SendingTime;
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime? SendingTime
        {
          get { return _SendingTime; }
          internal set { _SendingTime = value; }
        }

        private DateTime _SendDate;
        /// <summary>
        /// 预发送时间
        /// </summary>
        public DateTime SendDate
        {
          get { return _SendDate; }
          internal set { _SendDate = value; }
        }

        private EmailSendStatus _SendStatus;
        /// <summary>
        /// 邮件发送状态
        /// </summary>
        public EmailSendStatus SendStatus
        {
          get { return _SendStatus; }
          internal set { _SendStatus = value; }
        }

        private string _ApplyUser;
        /// <summary>
        /// 操作人
        /// </summary>
        public string ApplyUser
        {
          get { return _ApplyUser ?? ""; }
          internal set { _ApplyUser = value; }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
          get { return _Remark ?? ""; }
          internal set { _Remark = value; }
        }

        /// <summary>
        /// When never set, CreateDate reads as DateTime.MinValue.
        /// </summary>
        private DateTime _CreateDate;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate
        {
          get { return _CreateDate;; }
          internal set { _CreateDate = value; }
        }

    }



}
