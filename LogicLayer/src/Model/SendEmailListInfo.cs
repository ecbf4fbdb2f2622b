/*
 * Holds one email queue row and records which of its properties have been assigned. Every value
 * setter stores the value and also sets a flag whose name is the property's name with _View_Status
 * appended. Flags start false and change only through a value setter or through their own setter.
 * TableName and PrimaryKey return fixed strings: "SendEmailList" and the key property's name.
 */
using System;

namespace LogicLayer.Model
{
	/// <summary>
	/// Serialization covers the private values and flags alike, so a serialized copy keeps the
	/// record of which properties were set.
	/// </summary>
	[Serializable]
	class SendEmailListInfo
	{
		/// <summary>
		/// These have no setter and no backing field, so they read the same on every object and are
		/// not serialized.
		/// </summary>
		public string TableName
		{
			get{
			   return "SendEmailList";
			}
		}

		public string PrimaryKey
		{
			get{
			   return "SendEmailListID";
			}
		}

		/// <summary>
		/// Backing fields are private, so outside code must go through the setter and cannot skip
		/// the flag.
		/// </summary>
		private int _SendEmailListID;
		public int SendEmailListID
		{
			get{ return _SendEmailListID; }
			set { 
				_SendEmailListID = value;
				// The flag is raised even when the new value equals the old one or the default:
				// setting SendEmailListID to 0 on a new object leaves it 0 but marks it set.
				_SendEmailListID_View_Status=true;
			}
		}

		private int _ProjectID;
		public int ProjectID
		{
			get{ return _ProjectID; }
			set { 
				_ProjectID = value;
				_ProjectID_View_Status=true;
			}
		}

		private string _Marking;
		public string Marking
		{
			get{ return _Marking; }
			set { 
				_Marking = value;
				_Marking_View_Status=true;
			}
		}

		private string _FromName;
		public string FromName
		{
			get{ return _FromName; }
			set { 
				_FromName = value;
				_FromName_View_Status=true;
			}
		}

		private string _Subject;
		public string Subject
		{
			get{ return _Subject; }
			set { 
				_Subject = value;
				_Subject_View_Status=true;
			}
		}

		private string _ToEmail;
		public string ToEmail
		{
			get{ return _ToEmail; }
			set { 
				_ToEmail = value;
				_ToEmail_View_Status=true;
			}
		}

		private string _ToName;
		public string ToName
		{
			get{ return _ToName; }
			set { 
				_ToName = value;
				_ToName_View_Status=true;
			}
		}

		private string _CcEmail;
		public string CcEmail
		{
			get{ return _CcEmail; }
			set { 
				_CcEmail = value;
				_CcEmail_View_Status=true;
			}
		}

		private string _BccEmail;
		public string BccEmail
		{
			get{ return _BccEmail; }
			set { 
				_BccEmail = value;
				_BccEmail_View_Status=true;
			}
		}

		private string _Body;
		public string Body
		{
			get{ return _Body; }
			set { 
				_Body = value;
				_Body_View_Status=true;
			}
		}

		/// <summary>
		/// For a bool, the flag alone tells default false from assigned false: IsBodyHtml = false
		/// leaves IsBodyHtml false with IsBodyHtml_View_Status true.
		/// </summary>
		private bool _IsBodyHtml;
		public bool IsBodyHtml
		{
			get{ return _IsBodyHtml; }
			set { 
				_IsBodyHtml = value;
				_IsBodyHtml_View_Status=true;
			}
		}

		private int _SendType;
		public int SendType
		{
			get{ return _SendType; }
			set { 
				_SendType = value;
				_SendType_View_Status=true;
			}
		}

		/// <summary>
		/// An unassigned DateTime reads as DateTime.MinValue with its flag false; the flag, not the
		/// value, shows whether a time was given.
		/// </summary>
		private DateTime _SendingTime;
		public DateTime SendingTime
		{
			get{ return _SendingTime; }
			set { 
				_SendingTime = value;
				_SendingTime_View_Status=true;
			}
		}

		private DateTime _SendDate;
		public DateTime SendDate
		{
			get{ return _SendDate; }
			set { 
				_SendDate = value;
				_SendDate_View_Status=true;
			}
		}

		private int _SendStatus;
		public int SendStatus
		{
			get{ return _SendStatus; }
			set { 
				_SendStatus = value;
				_SendStatus_View_Status=true;
			}
		}

		private string _ApplyUser;
		public string ApplyUser
		{
			get{ return _ApplyUser; }
			set { 
				// Assigning null to a string property still marks it set.
				_ApplyUser = value;
				_ApplyUser_View_Status=true;
			}
		}

		private string _Remark;
		public string Remark
		{
			get{ return _Remark; }
			set { 
				_Remark = value;
				_Remark_View_Status=true;
			}
		}

		private DateTime _CreateDate;
		public DateTime CreateDate
		{
			get{ return _CreateDate; }
			set { 
				_CreateDate = value;
				_CreateDate_View_Status=true;
			}
		}

		/// <summary>
		/// Flag fields default to false, so a new object reports nothing as set.
		/// </summary>
		private bool _SendEmailListID_View_Status;
		public bool SendEmailListID_View_Status
		{
			get{ return _SendEmailListID_View_Status; }
			// A flag setter changes only the flag. Setting it false after a value was assigned
			// keeps the value but marks it unset. Setting it true marks the current value, default
			// or not, as set.
			set { _SendEmailListID_View_Status = value; }
		}

		private bool _ProjectID_View_Status;
		public bool ProjectID_View_Status
		{
			get{ return _ProjectID_View_Status; }
			set { _ProjectID_View_Status = value; }
		}

		private bool _Marking_View_Status;
		public bool Marking_View_Status
		{
			get{ return _Marking_View_Status; }
			set { _Marking_View_Status = value; }
		}

		private bool _FromName_View_Status;
		public bool FromName_View_Status
		{
			get{ return _FromName_View_Status; }
			set { _FromName_View_Status = value; }
		}

		private bool _Subject_View_Status;
		public bool Subject_View_Status
		{
			get{ return _Subject_View_Status; }
			set { _Subject_View_Status = value; }
		}

		private bool _ToEmail_View_Status;
		public bool ToEmail_View_Status
		{
			get{ return _ToEmail_View_Status; }
			set { _ToEmail_View_Status = value; }
		}

		private bool _ToName_View_Status;
		public bool ToName_View_Status
		{
			get{ return _ToName_View_Status; }
			set { _ToName_View_Status = value; }
		}

		private bool _CcEmail_View_Status;
		public bool CcEmail_View_Status
		{
			get{ return _CcEmail_View_Status; }
			set { _CcEmail_View_Status = value; }
		}

		private bool _BccEmail_View_Status;
		public bool BccEmail_View_Status
		{
			get{ return _BccEmail_View_Status; }
			set { _BccEmail_View_Status = value; }
		}

		private bool _Body_View_Status;
		public bool Body_View_Status
		{
			get{ return _Body_View_Status; }
			set { _Body_View_Status = value; }
		}

		private bool _IsBodyHtml_View_Status;
		public bool IsBodyHtml_View_Status
		{
			get{ return _IsBodyHtml_View_Status; }
			set { _IsBodyHtml_View_Status = value; }
		}

		private bool _SendType_View_Status;
		public bool SendType_View_Status
		{
			get{ return _SendType_View_Status; }
			set { _SendType_View_Status = value; }
		}

		private bool _SendingTime_View_Status;
		public bool SendingTime_View_Status
		{
			get{ return _SendingTime_View_Status; }
			set { _SendingTime_View_Status = value; }
		}

		private bool _SendDate_View_Status;
		public bool SendDate_View_Status
		{
			get{ return _SendDate_View_Status; }
			set { _SendDate_View_Status = value; }
		}

		private bool _SendStatus_View_Status;
		public bool SendStatus_View_Status
		{
			get{ return _SendStatus_View_Status; }
			set { _SendStatus_View_Status = value; }
		}

		private bool _ApplyUser_View_Status;
		public bool ApplyUser_View_Status
		{
			get{ return _ApplyUser_View_Status; }
			set { _ApplyUser_View_Status = value; }
		}

		private bool _Remark_View_Status;
		public bool Remark_View_Status
		{
			get{ return _Remark_View_Status; }
			set { _Remark_View_Status = value; }
		}

		/// <summary>
		/// This is the last pair; each of the 18 value properties has exactly one flag.
		/// </summary>
		private bool _CreateDate_View_Status;
		public bool CreateDate_View_Status
		{
			get{ return _CreateDate_View_Status; }
			set { _CreateDate_View_Status = value; }
		}
	}

}
