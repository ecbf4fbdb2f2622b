using System;
using System.Data.SqlClient;

namespace LogicLayer.Model
{
	/// <summary>
	/// SendEmailListInfo:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
    internal class SendEmailListInfo
	{
		/// <summary>
		/// Each setter also sets a private _Status flag. This class exposes no getter for the
		/// flags, and strings are not defaulted, so unset strings read as null.
		/// </summary>
		public SendEmailListInfo()
		{}        

		#region Model
		private int _SendEmailListID;
		private int _ProjectID;
		private string _Marking;
		private string _FromName;
		private string _Subject;
		private string _ToEmail;
		private string _ToName;
		private string _CcEmail;
		private string _BccEmail;
		private string _Body;
		private bool _IsBodyHtml;
		/// <summary>
		/// 0 means immediate and 1 means planned, taken from the EmailSendType cast in
		/// SendingEmailList.Insert.
		/// </summary>
		private int _SendType;
		/// <summary>
		/// DateTime.MinValue stands for no scheduled time. DB_SendEmailList.Insert sends it as
		/// DBNull.
		/// </summary>
		private DateTime _SendingTime;
		/// <summary>
		/// DateTime.MinValue means not sent yet and is also written as DBNull.
		/// </summary>
		private DateTime _SendDate;
		/// <summary>
		/// 0 means waiting, 1 means sent and 2 means failed. These are the codes GetSendStatus maps
		/// back to the enum.
		/// </summary>
		private int _SendStatus;
		private string _ApplyUser;
		private string _Remark;
		/// <summary>
		/// CreateDate is not passed to the insert procedure. The BLL sets it locally after the
		/// insert.
		/// </summary>
		private DateTime _CreateDate;
		private bool _SendEmailListID_Status;
		private bool _ProjectID_Status;
		private bool _Marking_Status;
		private bool _FromName_Status;
		private bool _Subject_Status;
		private bool _ToEmail_Status;
		private bool _ToName_Status;
		private bool _CcEmail_Status;
		private bool _BccEmail_Status;
		private bool _Body_Status;
		private bool _IsBodyHtml_Status;
		private bool _SendType_Status;
		private bool _SendingTime_Status;
		private bool _SendDate_Status;
		private bool _SendStatus_Status;
		private bool _ApplyUser_Status;
		private bool _Remark_Status;
		private bool _CreateDate_Status;

        public int SendEmailListID
		{
			set{ _SendEmailListID=value; _SendEmailListID_Status=true;}
			get{return _SendEmailListID;}
		}

        public int ProjectID
		{
			set{ _ProjectID=value; _ProjectID_Status=true;}
			get{return _ProjectID;}
		}

        public string Marking
		{
			set{ _Marking=value; _Marking_Status=true;}
			get{return _Marking;}
		}

        public string FromName
		{
			set{ _FromName=value; _FromName_Status=true;}
			get{return _FromName;}
		}

        public string Subject
		{
			set{ _Subject=value; _Subject_Status=true;}
			get{return _Subject;}
		}

        public string ToEmail
		{
			set{ _ToEmail=value; _ToEmail_Status=true;}
			get{return _ToEmail;}
		}

        public string ToName
		{
			set{ _ToName=value; _ToName_Status=true;}
			get{return _ToName;}
		}

        public string CcEmail
		{
			set{ _CcEmail=value; _CcEmail_Status=true;}
			get{return _CcEmail;}
		}

        public string BccEmail
		{
			set{ _BccEmail=value; _BccEmail_Status=true;}
			get{return _BccEmail;}
		}

        public string Body
		{
			set{ _Body=value; _Body_Status=true;}
			get{return _Body;}
		}

        public bool IsBodyHtml
		{
			set{ _IsBodyHtml=value; _IsBodyHtml_Status=true;}
			get{return _IsBodyHtml;}
		}

        public int SendType
		{
			set{ _SendType=value; _SendType_Status=true;}
			get{return _SendType;}
		}

        public DateTime SendingTime
		{
			set{ _SendingTime=value; _SendingTime_Status=true;}
			get{return _SendingTime;}
		}

        public DateTime SendDate
		{
			set{ _SendDate=value; _SendDate_Status=true;}
			get{return _SendDate;}
		}

        public int SendStatus
		{
			set{ _SendStatus=value; _SendStatus_Status=true;}
			get{return _SendStatus;}
		}

        public string ApplyUser
		{
			set{ _ApplyUser=value; _ApplyUser_Status=true;}
			get{return _ApplyUser;}
		}

        public string Remark
		{
			set{ _Remark=value; _Remark_Status=true;}
			get{return _Remark;}
		}

        public DateTime CreateDate
		{
			set{ _CreateDate=value; _CreateDate_Status=true;}
			get{return _CreateDate;}
		}
		#endregion
	}
}
