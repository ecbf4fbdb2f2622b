/*
 * Serializable model for one row of the Emails table, holding an account's project ID, user name,
 * password, SMTP host, port, creation date and flag, plus data about a sending address. Each
 * column setter also sets a matching _View_Status flag, so callers can tell which columns were
 * assigned after construction. The flags can also be read and overwritten directly. TableName and
 * PrimaryKey return fixed names, and the sending-address properties are left out of the flag
 * tracking.
 */
using System;
namespace LogicLayer.Model
{
 /// <summary>	
	/// EmailsInfo Model...	
	/// </summary>	
     [Serializable]
     internal class EmailsInfo
    {
			#region INI		
		/// <summary>
		/// Both names are constant strings, so every instance returns the same table and key name
		/// no matter what state it is in.
		/// </summary>
		public string TableName { get { return "Emails"; } }
        public string PrimaryKey { get { return "EmailsID"; } }

		#endregion		
		#region Information		
		/// <summary>
		/// Until they are set, the Int32 fields hold 0, the strings hold null and CreateDate holds
		/// DateTime.MinValue.
		/// </summary>
		private Int32 _EmailsID;	
		private Int32 _ProjectID;	
		private String _UserName;	
		private String _Password;	
		private String _SmtpHost;	
		private Int32 _Port;	
		private DateTime _CreateDate;	
		private Int32 _Flag;
		public Int32 EmailsID
		{
			get { return _EmailsID; }
			// The flag is raised on every assignment, even when the value does not change, so
			// setting EmailsID = 0 on a new object still marks the column as assigned.
			set {
                _EmailsID = value;
                _EmailsID_View_Status = true;
 			}
		}
		public Int32 ProjectID
		{
			get { return _ProjectID; }
			set {
                _ProjectID = value;
                _ProjectID_View_Status = true;
 			}
		}
		public String UserName
		{
			get { return _UserName; }
			set {
                _UserName = value;
                _UserName_View_Status = true;
 			}
		}
		public String Password
		{
			get { return _Password; }
			set {
                _Password = value;
                _Password_View_Status = true;
 			}
		}
		public String SmtpHost
		{
			get { return _SmtpHost; }
			set {
                _SmtpHost = value;
                _SmtpHost_View_Status = true;
 			}
		}
		public Int32 Port
		{
			get { return _Port; }
			set {
                _Port = value;
                _Port_View_Status = true;
 			}
		}
		public DateTime CreateDate
		{
			get { return _CreateDate; }
			set {
                _CreateDate = value;
                _CreateDate_View_Status = true;
 			}
		}
		public Int32 Flag
		{
			get { return _Flag; }
			set {
                _Flag = value;
                _Flag_View_Status = true;
 			}
		}

       
		/// <summary>
		/// Each flag starts false and changes only through its column setter or its own public
		/// property. Setting a flag back to false leaves the stored column value unchanged.
		/// </summary>
		private bool _EmailsID_View_Status;
		private bool _ProjectID_View_Status;
		private bool _UserName_View_Status;
		private bool _Password_View_Status;
		private bool _SmtpHost_View_Status;
		private bool _Port_View_Status;
		private bool _CreateDate_View_Status;
		private bool _Flag_View_Status;
		public bool EmailsID_View_Status {
            get { return _EmailsID_View_Status; }
            set { _EmailsID_View_Status = value; }
		}
		public bool ProjectID_View_Status {
            get { return _ProjectID_View_Status; }
            set { _ProjectID_View_Status = value; }
		}
		public bool UserName_View_Status {
            get { return _UserName_View_Status; }
            set { _UserName_View_Status = value; }
		}
		public bool Password_View_Status {
            get { return _Password_View_Status; }
            set { _Password_View_Status = value; }
		}
		public bool SmtpHost_View_Status {
            get { return _SmtpHost_View_Status; }
            set { _SmtpHost_View_Status = value; }
		}
		public bool Port_View_Status {
            get { return _Port_View_Status; }
            set { _Port_View_Status = value; }
		}
		public bool CreateDate_View_Status {
            get { return _CreateDate_View_Status; }
            set { _CreateDate_View_Status = value; }
		}
		public bool Flag_View_Status {
            get { return _Flag_View_Status; }
            set { _Flag_View_Status = value; }
		}

        #endregion
	

        #region Properties of the sending address

        /// <summary>
        /// The fields below have no _View_Status flag, so assigning Emailaddr, Nodes or
        /// EmailIDDenominator leaves every column flag as it was.
        /// </summary>
        private string _emailaddr;
        /// <summary>
        /// 邮箱
        /// </summary>
        public String Emailaddr
        {
            set { _emailaddr = value; }
            get { return _emailaddr; }
        }

        private string _nodes;
        /// <summary>
        /// 部门节点
        /// </summary>
        public String Nodes
        {
            set { _nodes = value; }
            get { return _nodes; }
        }

        private SendEmailList.EmailIDDenominator _emailIDDenominator;
        /// <summary>
        /// 邮箱地址类型
        /// </summary>
        public SendEmailList.EmailIDDenominator EmailIDDenominator
        {
            set { _emailIDDenominator = value; }
            get { return _emailIDDenominator; }
        }
        #endregion
	}
}
