/*
 * Holds one row of the OperateLog table as typed values, each paired with a bool flag that records
 * whether the value has been assigned. Each value setter stores its value and sets its flag to
 * true, and each _View_Status property reads or overwrites only that flag. TableName and
 * PrimaryKey return fixed strings for the table and its key column. A new instance has ints at 0,
 * strings null, OperateDate at DateTime.MinValue and every flag false.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// The status flags are ordinary fields, so runtime serialization carries them with the values.
    /// </summary>
    [Serializable]
    public class OperateLogInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _ActionContent;
        private bool _ActionContent_Status = false;
        private string _ActionType;
        private bool _ActionType_Status = false;
        /// <summary>
        /// _IP is a plain string with no format check; any value, null included, is stored as
        /// given.
        /// </summary>
        private string _IP;
        private bool _IP_Status = false;
        private System.DateTime _OperateDate;
        private bool _OperateDate_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "OperateLog";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        /// <summary>
        /// Example: a new log reads ID 0 with the flag false. After ID = 7 it reads 7 with the flag
        /// true.
        /// </summary>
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

        public string ActionContent
        {
            set
            {
                this._ActionContent = value;
                this._ActionContent_Status = true;
            }
            get
            {
                return this._ActionContent;
            }
        }

        public bool ActionContent_View_Status
        {
            set
            {
                this._ActionContent_Status = value;
            }
            get
            {
                return this._ActionContent_Status;
            }
        }

        public string ActionType
        {
            set
            {
                this._ActionType = value;
                this._ActionType_Status = true;
            }
            get
            {
                return this._ActionType;
            }
        }

        public bool ActionType_View_Status
        {
            set
            {
                this._ActionType_Status = value;
            }
            get
            {
                return this._ActionType_Status;
            }
        }

        public string IP
        {
            set
            {
                this._IP = value;
                this._IP_Status = true;
            }
            get
            {
                return this._IP;
            }
        }

        public bool IP_View_Status
        {
            set
            {
                this._IP_Status = value;
            }
            get
            {
                return this._IP_Status;
            }
        }

        /// <summary>
        /// OperateDate takes whatever DateTime is assigned; nothing here fills in the current time.
        /// It reads DateTime.MinValue until set.
        /// </summary>
        public System.DateTime OperateDate
        {
            set
            {
                this._OperateDate = value;
                this._OperateDate_Status = true;
            }
            get
            {
                return this._OperateDate;
            }
        }

        public bool OperateDate_View_Status
        {
            set
            {
                this._OperateDate_Status = value;
            }
            get
            {
                return this._OperateDate_Status;
            }
        }

        /// <summary>
        /// UserID starts at 0, so the flag is what separates an assigned user 0 from no user at
        /// all.
        /// </summary>
        public int UserID
        {
            set
            {
                this._UserID = value;
                this._UserID_Status = true;
            }
            get
            {
                return this._UserID;
            }
        }

        /// <summary>
        /// Writes only _UserID_Status. Clearing it after UserID = 3 keeps 3 but marks the field
        /// unassigned, and a later UserID assignment sets the flag again.
        /// </summary>
        public bool UserID_View_Status
        {
            set
            {
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }
    }

}
