/*
 * Holds one row of the RechargeCard table as typed values, each paired with a bool flag that
 * records whether the value has been assigned. Each value setter stores its value and then sets
 * the matching flag to true, while each _View_Status property reads or overwrites only that flag.
 * TableName and PrimaryKey return fixed strings for the table and its key column. A new instance
 * has ints and Amount at 0, strings null, all three DateTimes at DateTime.MinValue and every flag
 * false. No setter checks a value against another field.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Runtime serialization writes the flags with the values, so a restored card keeps its record
    /// of assigned fields.
    /// </summary>
    [Serializable]
    public class RechargeCardInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// _Amount is a double starting at 0. Assigning 0 explicitly leaves the same number but
        /// sets _Amount_Status.
        /// </summary>
        private double _Amount = 0;
        private bool _Amount_Status = false;
        /// <summary>
        /// _BeginDate and _EndDate both default to DateTime.MinValue. Their setters are
        /// independent, so assigning one never sets the other's flag.
        /// </summary>
        private System.DateTime _BeginDate;
        private bool _BeginDate_Status = false;
        private string _CardNo;
        private bool _CardNo_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _CreateUserID = 0;
        private bool _CreateUserID_Status = false;
        private System.DateTime _EndDate;
        private bool _EndDate_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _Password;
        private bool _Password_Status = false;
        private int _Status = 0;
        private bool _Status_Status = false;
        /// <summary>
        /// _Type is a string here, while _Status and _Flag are ints.
        /// </summary>
        private string _Type;
        private bool _Type_Status = false;

        public string TableName
        {
            get
            {
                return "RechargeCard";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        public int ID
        {
            set
            {
                this._ID = value;
                this._ID_Status = true;
            }
            get
            {
                return this._ID;
            }
        }

        public bool ID_View_Status
        {
            set
            {
                this._ID_Status = value;
            }
            get
            {
                return this._ID_Status;
            }
        }

        /// <summary>
        /// Example: Amount = 50.0 stores 50.0 and sets Amount_View_Status to true.
        /// Amount_View_Status = false afterwards keeps 50.0 with the flag cleared.
        /// </summary>
        public double Amount
        {
            set
            {
                this._Amount = value;
                this._Amount_Status = true;
            }
            get
            {
                return this._Amount;
            }
        }

        public bool Amount_View_Status
        {
            set
            {
                this._Amount_Status = value;
            }
            get
            {
                return this._Amount_Status;
            }
        }

        public System.DateTime BeginDate
        {
            set
            {
                this._BeginDate = value;
                this._BeginDate_Status = true;
            }
            get
            {
                return this._BeginDate;
            }
        }

        public bool BeginDate_View_Status
        {
            set
            {
                this._BeginDate_Status = value;
            }
            get
            {
                return this._BeginDate_Status;
            }
        }

        /// <summary>
        /// CardNo is stored exactly as given. Null or an empty string still sets the flag to true.
        /// </summary>
        public string CardNo
        {
            set
            {
                this._CardNo = value;
                this._CardNo_Status = true;
            }
            get
            {
                return this._CardNo;
            }
        }

        public bool CardNo_View_Status
        {
            set
            {
                this._CardNo_Status = value;
            }
            get
            {
                return this._CardNo_Status;
            }
        }

        public System.DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
                this._CreateTime_Status = true;
            }
            get
            {
                return this._CreateTime;
            }
        }

        public bool CreateTime_View_Status
        {
            set
            {
                this._CreateTime_Status = value;
            }
            get
            {
                return this._CreateTime_Status;
            }
        }

        /// <summary>
        /// CreateUserID starts at 0, and only its flag tells an assigned 0 from an unset one.
        /// </summary>
        public int CreateUserID
        {
            set
            {
                this._CreateUserID = value;
                this._CreateUserID_Status = true;
            }
            get
            {
                return this._CreateUserID;
            }
        }

        public bool CreateUserID_View_Status
        {
            set
            {
                this._CreateUserID_Status = value;
            }
            get
            {
                return this._CreateUserID_Status;
            }
        }

        /// <summary>
        /// EndDate is stored as given, with no comparison against BeginDate, and reads
        /// DateTime.MinValue until assigned.
        /// </summary>
        public System.DateTime EndDate
        {
            set
            {
                this._EndDate = value;
                this._EndDate_Status = true;
            }
            get
            {
                return this._EndDate;
            }
        }

        public bool EndDate_View_Status
        {
            set
            {
                this._EndDate_Status = value;
            }
            get
            {
                return this._EndDate_Status;
            }
        }

        public int Flag
        {
            set
            {
                this._Flag = value;
                this._Flag_Status = true;
            }
            get
            {
                return this._Flag;
            }
        }

        public bool Flag_View_Status
        {
            set
            {
                this._Flag_Status = value;
            }
            get
            {
                return this._Flag_Status;
            }
        }

        public string Password
        {
            set
            {
                this._Password = value;
                this._Password_Status = true;
            }
            get
            {
                return this._Password;
            }
        }

        public bool Password_View_Status
        {
            set
            {
                this._Password_Status = value;
            }
            get
            {
                return this._Password_Status;
            }
        }

        /// <summary>
        /// Because the property is named Status, its flag field is _Status_Status and its flag
        /// property is Status_View_Status.
        /// </summary>
        public int Status
        {
            set
            {
                this._Status = value;
                this._Status_Status = true;
            }
            get
            {
                return this._Status;
            }
        }

        public bool Status_View_Status
        {
            set
            {
                this._Status_Status = value;
            }
            get
            {
                return this._Status_Status;
            }
        }

        /// <summary>
        /// Any string is accepted for Type, and the flag is set even for null.
        /// </summary>
        public string Type
        {
            set
            {
                this._Type = value;
                this._Type_Status = true;
            }
            get
            {
                return this._Type;
            }
        }

        /// <summary>
        /// Reads or writes only _Type_Status. Setting it to true on a new card marks Type as
        /// assigned while Type itself is still null.
        /// </summary>
        public bool Type_View_Status
        {
            set
            {
                this._Type_Status = value;
            }
            get
            {
                return this._Type_Status;
            }
        }
    }

}
