/*
 * Serializable entity for the NoticeInfo table, exposing its table name and primary key column.
 * Each data property setter stores the value and also raises a matching status flag. The flags
 * record which fields have been assigned since construction. The paired *_View_Status properties
 * read or overwrite those flags directly, without touching the stored values.
 */
using System;
using System.Data.SqlClient;

namespace SendEmailList.Model
{
	/// <summary>
	/// NoticeInfoInfo:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
    internal class NoticeInfoInfo
	{
		public NoticeInfoInfo()
		{}
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
          // The table name is fixed text, not read from any mapping.
          get { return "NoticeInfo"; }
        }
        /// <summary>
        /// 主键
        /// </summary>
        public string PrimaryKey
        {
            get { return "ObjectID"; }
        }
		#region Model
		private int _ObjectID;
		private string _NoticeName;
		private string _Mobile;
		private string _Accounts;
		private string _Password;
		private int _DataType;
		private int _Flag;
		/// <summary>
		/// The flags start false and become true on any assignment, even one that stores the
		/// default or the same value.
		/// </summary>
		private bool _ObjectID_Status;
		private bool _NoticeName_Status;
		private bool _Mobile_Status;
		private bool _Accounts_Status;
		private bool _Password_Status;
		private bool _DataType_Status;
		private bool _Flag_Status;

        public int ObjectID
		{
			// For example, setting ObjectID to 0 still sets _ObjectID_Status to true, so an
			// explicit zero can be told apart from "never set".
			set{ _ObjectID=value; _ObjectID_Status=true;}
			get{return _ObjectID;}
		}

        public string NoticeName
		{
			set{ _NoticeName=value; _NoticeName_Status=true;}
			get{return _NoticeName;}
		}

        public string Mobile
		{
			set{ _Mobile=value; _Mobile_Status=true;}
			get{return _Mobile;}
		}

        public string Accounts
		{
			set{ _Accounts=value; _Accounts_Status=true;}
			get{return _Accounts;}
		}

        public string Password
		{
			set{ _Password=value; _Password_Status=true;}
			get{return _Password;}
		}

        public int DataType
		{
			set{ _DataType=value; _DataType_Status=true;}
			get{return _DataType;}
		}

        public int Flag
		{
			set{ _Flag=value; _Flag_Status=true;}
			get{return _Flag;}
		}
        /// <summary>
        /// Writing false here clears the flag but keeps the value already stored in _ObjectID.
        /// </summary>
        public bool ObjectID_View_Status
        {
            set { _ObjectID_Status = value; }
            get { return _ObjectID_Status; }
        }

        public bool NoticeName_View_Status
        {
            set { _NoticeName_Status = value; }
            get { return _NoticeName_Status; }
        }

        public bool Mobile_View_Status
        {
            set { _Mobile_Status = value; }
            get { return _Mobile_Status; }
        }

        public bool Accounts_View_Status
        {
            set { _Accounts_Status = value; }
            get { return _Accounts_Status; }
        }

        public bool Password_View_Status
        {
            set { _Password_Status = value; }
            get { return _Password_Status; }
        }

        public bool DataType_View_Status
        {
            set { _DataType_Status = value; }
            get { return _DataType_Status; }
        }

        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }

		#endregion
	}
}
