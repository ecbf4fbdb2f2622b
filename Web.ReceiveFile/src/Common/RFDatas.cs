/*
 * Holds one record as a mutable set of values: identifiers, routing and notification flags, title
 * and content text, handling dates and audit fields. Each property reads and writes only its own
 * private backing field, with no checks, conversions or side effects, so whatever a caller assigns
 * comes back unchanged. No property depends on another, there is no constructor logic, and no call
 * order is required. Until a caller fills them in, a new instance holds the language defaults:
 * null for strings, 0 for ints, false for bools and DateTime.MinValue for dates.
 */
using System;

namespace Web.ReceiveFile.Common
{
    /// <summary>
    /// 记录实体类
    /// </summary>
    public class RFDatas
    {
        /// <summary>
        /// 序号
        /// </summary>
        private string _RFID;

        /// <summary>
        /// RFID is a plain string, so the class enforces no numeric format or uniqueness. Null is
        /// accepted, and two instances with the same RFID are neither compared nor merged here.
        /// </summary>
        public string RFID
        {
            get { return _RFID; }
            set { _RFID = value; }
        }

        /// <summary>
        /// 部门序号
        /// </summary>
        private string _OrgID;

        /// <summary>
        /// OrgID and OrgName are stored separately and are not kept in step. Setting one leaves the
        /// other as it was, so a caller that changes the department must set both.
        /// </summary>
        public string OrgID
        {
            get { return _OrgID; }
            set { _OrgID = value; }
        }

        /// <summary>
        /// 部门名称
        /// </summary>
        private string _OrgName;

        public string OrgName
        {
            get { return _OrgName; }
            set { _OrgName = value; }
        }

        /// <summary>
        /// 保存期限
        /// </summary>
        private string _SaveDeadlineId;

        /// <summary>
        /// SaveDeadlineId, ArchivesClassId and FolderId hold identifiers as strings only. The class
        /// never looks them up or checks that they exist.
        /// </summary>
        public string SaveDeadlineId
        {
            get { return _SaveDeadlineId; }
            set { _SaveDeadlineId = value; }
        }

        /// <summary>
        /// 类别
        /// </summary>
        private string _ArchivesClassId;

        public string ArchivesClassId
        {
            get { return _ArchivesClassId; }
            set { _ArchivesClassId = value; }
        }

        /// <summary>
        /// 目录
        /// </summary>
        private string _FolderId;

        public string FolderId
        {
            get { return _FolderId; }
            set { _FolderId = value; }
        }

        /// <summary>
        /// 状态
        /// </summary>
        private int _FileStatus;

        /// <summary>
        /// Any int is accepted, negatives included. A new instance reports 0, so a stored 0 cannot
        /// be told apart from a value that was never set.
        /// </summary>
        public int FileStatus
        {
            get { return _FileStatus; }
            set { _FileStatus = value; }
        }

        /// <summary>
        /// 是否邮件提醒
        /// </summary>
        private bool _EmailRequired;

        /// <summary>
        /// This flag and the other notification and handling flags below all start as false. They
        /// are independent, so setting EmailRequired to true has no effect on SmsRequired or
        /// ImpRequired.
        /// </summary>
        public bool EmailRequired
        {
            get { return _EmailRequired; }
            set { _EmailRequired = value; }
        }

        /// <summary>
        /// 是否即时消息提醒
        /// </summary>
        private bool _ImpRequired;

        public bool ImpRequired
        {
            get { return _ImpRequired; }
            set { _ImpRequired = value; }
        }

        /// <summary>
        /// 是否传送附件
        /// </summary>
        private bool _AttachmentRequired;

        public bool AttachmentRequired
        {
            get { return _AttachmentRequired; }
            set { _AttachmentRequired = value; }
        }

        /// <summary>
        /// 是否手机短信提醒
        /// </summary>
        private bool _SmsRequired;

        public bool SmsRequired
        {
            get { return _SmsRequired; }
            set { _SmsRequired = value; }
        }

        /// <summary>
        /// 是否返回办理状态
        /// </summary>
        private bool _BackRequired;

        public bool BackRequired
        {
            get { return _BackRequired; }
            set { _BackRequired = value; }
        }

        /// <summary>
        /// 主送接收单位是否必须签收
        /// </summary>
        private bool _OCSRequired;

        public bool OCSRequired
        {
            get { return _OCSRequired; }
            set { _OCSRequired = value; }
        }

        /// <summary>
        /// 优先级
        /// </summary>
        private bool _PriorLevel;

        /// <summary>
        /// Because PriorLevel is a bool, only two priority states can be held. Any finer scale a
        /// caller has must be mapped to true or false before it is stored.
        /// </summary>
        public bool PriorLevel
        {
            get { return _PriorLevel; }
            set { _PriorLevel = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string _Title;

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        private string _KeyWords;

        public string KeyWords
        {
            get { return _KeyWords; }
            set { _KeyWords = value; }
        }

        /// <summary>
        /// 内容
        /// </summary>
        private string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// 作者
        /// </summary>
        private string _AuthorId;

        /// <summary>
        /// AuthorId and Author are separate fields, like OrgID and OrgName, and nothing here keeps
        /// them consistent.
        /// </summary>
        public string AuthorId
        {
            get { return _AuthorId; }
            set { _AuthorId = value; }
        }

        /// <summary>
        /// 作者名称
        /// </summary>
        private string _Author;

        public string Author
        {
            get { return _Author; }
            set { _Author = value; }
        }

        /// <summary>
        /// 发布时间
        /// </summary>
        private DateTime _CreatTime;

        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null.
        /// Code that needs to detect "no date" must compare against that default. The Kind of the
        /// stored value is kept exactly as assigned.
        /// </summary>
        public DateTime CreatTime
        {
            get { return _CreatTime; }
            set { _CreatTime = value; }
        }

        /// <summary>
        /// 机关
        /// </summary>
        private string _Jiguang;

        public string Jiguang
        {
            get { return _Jiguang; }
            set { _Jiguang = value; }
        }

        /// <summary>
        /// 总号
        /// </summary>
        private int _ZongHao;

        /// <summary>
        /// ZongHao is not incremented or checked for uniqueness here. Assigning int.MaxValue is
        /// allowed, and this class never adds to it.
        /// </summary>
        public int ZongHao
        {
            get { return _ZongHao; }
            set { _ZongHao = value; }
        }

        /// <summary>
        /// 收文时间
        /// </summary>
        private DateTime _ShouWenDate;

        public DateTime ShouWenDate
        {
            get { return _ShouWenDate; }
            set { _ShouWenDate = value; }
        }

        /// <summary>
        /// 密级
        /// </summary>
        private string _Miji;

        public string Miji
        {
            get { return _Miji; }
            set { _Miji = value; }
        }

        /// <summary>
        /// 文号
        /// </summary>
        private string _Wenhao;

        public string Wenhao
        {
            get { return _Wenhao; }
            set { _Wenhao = value; }
        }

        /// <summary>
        /// 案卷号
        /// </summary>
        private string _AnJuanHao;

        public string AnJuanHao
        {
            get { return _AnJuanHao; }
            set { _AnJuanHao = value; }
        }

        /// <summary>
        /// 拟办人ID
        /// </summary>
        private string _NiBanUserId;

        /// <summary>
        /// NiBanUserId, NiBanName, NiBan and NiBanDate are four independent fields. Setting the
        /// user id does not fill the name or stamp NiBanDate.
        /// </summary>
        public string NiBanUserId
        {
            get { return _NiBanUserId; }
            set { _NiBanUserId = value; }
        }

        /// <summary>
        /// 拟办人
        /// </summary>
        private string _NiBanName;

        public string NiBanName
        {
            get { return _NiBanName; }
            set { _NiBanName = value; }
        }

        /// <summary>
        /// 拟办意见
        /// </summary>
        private string _NiBan;

        public string NiBan
        {
            get { return _NiBan; }
            set { _NiBan = value; }
        }

        /// <summary>
        /// 拟办时间
        /// </summary>
        private DateTime _NiBanDate;

        public DateTime NiBanDate
        {
            get { return _NiBanDate; }
            set { _NiBanDate = value; }
        }

        /// <summary>
        /// remark and the create and update fields below have no summary comment and use lower-case
        /// names. They behave like the other properties: the class never stamps create_time or
        /// last_update_time itself, so callers must set them. create_time is distinct from
        /// CreatTime, and assigning one does not change the other.
        /// </summary>
        private string _remark;

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _create_user;

        public string create_user
        {
            get { return _create_user; }
            set { _create_user = value; }
        }

        private DateTime _create_time;

        public DateTime create_time
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        private string _last_update_user;

        public string last_update_user
        {
            get { return _last_update_user; }
            set { _last_update_user = value; }
        }

        private DateTime _last_update_time;

        public DateTime last_update_time
        {
            get { return _last_update_time; }
            set { _last_update_time = value; }
        }

        /// <summary>
        /// 办理状态
        /// </summary>
        private int _BackState;

        /// <summary>
        /// Like FileStatus, any int is stored unchanged, and 0 is also the value of a new instance.
        /// </summary>
        public int BackState
        {
            get { return _BackState; }
            set { _BackState = value; }
        }

        /// <summary>
        /// 办理反馈内容
        /// </summary>
        private string _BackContent;

        public string BackContent
        {
            get { return _BackContent; }
            set { _BackContent = value; }
        }

        /// <summary>
        /// 签收时间
        /// </summary>
        private DateTime _SignReceiptTime;

        /// <summary>
        /// SignReceiptTime and SendReceiptTime are not checked against each other, so nothing
        /// prevents a feedback time earlier than the sign time. Both default to DateTime.MinValue.
        /// </summary>
        public DateTime SignReceiptTime
        {
            get { return _SignReceiptTime; }
            set { _SignReceiptTime = value; }
        }

        /// <summary>
        /// 反馈时间
        /// </summary>
        private DateTime _SendReceiptTime;

        public DateTime SendReceiptTime
        {
            get { return _SendReceiptTime; }
            set { _SendReceiptTime = value; }
        }

        /// <summary>
        /// 撤消的部门
        /// </summary>
        private string _CancelTransactUserIds;

        /// <summary>
        /// This is a single string, so whatever list format callers use is stored verbatim. Nothing
        /// here splits it, trims it or removes duplicates.
        /// </summary>
        public string CancelTransactUserIds
        {
            get { return _CancelTransactUserIds; }
            set { _CancelTransactUserIds = value; }
        }

        /// <summary>
        /// 发文范围
        /// </summary>
        private string _IssueScope;

        public string IssueScope
        {
            get { return _IssueScope; }
            set { _IssueScope = value; }
        }

        /// <summary>
        /// 一次性认定阅读
        /// </summary>
        private int _IsOnceStop;

        /// <summary>
        /// IsOnceStop is an int rather than a bool, so values other than 0 and 1, such as 2 or -1,
        /// are kept as given.
        /// </summary>
        public int IsOnceStop
        {
            get { return _IsOnceStop; }
            set { _IsOnceStop = value; }
        }

        /// <summary>
        /// 领导批办
        /// </summary>
        private string _strLeaderAdvice;

        /// <summary>
        /// Leader advice is free text stored as assigned. Null and empty are both accepted.
        /// </summary>
        public string strLeaderAdvice
        {
            get { return _strLeaderAdvice; }
            set { _strLeaderAdvice = value; }
        }

        private string _strHandleResult;
        /// <summary>
        /// strHandleResult has no summary comment. Like strLeaderAdvice, it holds free text exactly
        /// as assigned, and it starts as null.
        /// </summary>
        public string strHandleResult
        {
            get { return _strHandleResult; }
            set { _strHandleResult = value; }
        }
    }
}
