/*
 * Holds one record of the RegCode table as a serializable set of values, each paired with a bool
 * flag that records whether that value was assigned. Every value setter stores its value and then
 * sets its flag to true. The matching View_Status property reads or overwrites that flag without
 * touching the value. All flags start false, so a fresh instance reports nothing as assigned until
 * a setter runs, and TableName and PrimaryKey return fixed strings that are the same for every
 * instance.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Runtime serialization driven by this attribute works on fields, so the private flags travel
    /// with the values and a copy keeps its record of which values were assigned.
    /// </summary>
    [Serializable]
    public class RegCodeInfo
    {
        /// <summary>
        /// Each value field is followed by its flag; the flag, not the value, tells whether a value
        /// was set, since 0 here is both the starting value and a valid assignment.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _CardNo;
        private bool _CardNo_Status = false;
        /// <summary>
        /// Left unassigned, DateTime fields hold default(DateTime), which is DateTime.MinValue, and
        /// their flags stay false.
        /// </summary>
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private double _Amount = 0;
        private bool _Amount_Status = false;
        private string _Password;
        private bool _Password_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        /// <summary>
        /// The explicit null matches what a string field holds anyway; the other string fields
        /// without an initializer also start as null.
        /// </summary>
        private string _transaction_id = null;
        private bool _transaction_id_Status = false;
        private int _Status = 0;
        private bool _Status_Status = false;
        private System.DateTime _UseDate;
        private bool _UseDate_Status = false;
        private System.DateTime _BeginDate;
        private bool _BeginDate_Status = false;
        private System.DateTime _EndDate;
        private bool _EndDate_Status = false;
        private string _UserName;
        private bool _UserName_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        private string _CreateUserName;
        private bool _CreateUserName_Status = false;
        private string _Type;
        private bool _Type_Status = false;
        private double _Score = 0;
        private bool _Score_Status = false;
        private int _CreateUserID = 0;
        private bool _CreateUserID_Status = false;

        /// <summary>
        /// Read-only and constant: it returns the same table name whatever values or flags the
        /// instance holds.
        /// </summary>
        public string TableName
        {
            get
            {
                return "RegCode";
            }
        }

        /// <summary>
        /// Names the key column only; it reads neither _ID nor _ID_Status, so it stays "ID" even
        /// when no ID was assigned.
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        public int ID
        {
            // Storing the value and raising the flag happen together, so assigning 0 still marks
            // ID as set, which tells an explicit 0 apart from an untouched field.
            set
            {
                this._ID = value;
                this._ID_Status = true;
            }
            // The getter ignores the flag and returns 0 for an instance whose ID was never
            // assigned.
            get
            {
                return this._ID;
            }
        }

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

        /// <summary>
        /// Setting Amount = 0 leaves _Amount at 0 but turns Amount_View_Status from false to true.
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

        /// <summary>
        /// Password may be assigned null like the other strings; the setter still sets its flag to
        /// true, so a flagged value can be null.
        /// </summary>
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

        /// <summary>
        /// Flag is an int value like the others and has its own separate bool flag, read through
        /// Flag_View_Status.
        /// </summary>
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
        /// The lowercase underscore name pairs with transaction_id_View_Status in the same way as
        /// the other properties.
        /// </summary>
        public string transaction_id
        {
            set
            {
                this._transaction_id = value;
                this._transaction_id_Status = true;
            }
            get
            {
                return this._transaction_id;
            }
        }

        /// <summary>
        /// Status is an int value; the doubled name _Status_Status refers to its flag, not to a
        /// second status value.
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

        /// <summary>
        /// View_Status properties give direct access to a flag. Setting false clears the assigned
        /// mark but leaves _ID holding its last value, and setting true marks the current value as
        /// assigned without changing it.
        /// </summary>
        public bool ID_View_Status
        {
            set
            {
                // Writing the flag here bypasses the value setter, so the flag and the value can
                // be set independently and in either order.
                this._ID_Status = value;
            }
            get
            {
                return this._ID_Status;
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

        /// <summary>
        /// Order matters when combined: assigning CreateTime after setting this to false turns the
        /// flag back to true, because the value setter always raises it.
        /// </summary>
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

        public bool transaction_id_View_Status
        {
            set
            {
                this._transaction_id_Status = value;
            }
            get
            {
                return this._transaction_id_Status;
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
        /// UseDate, BeginDate and EndDate follow the same pattern; no check ties them together, so
        /// an EndDate earlier than BeginDate is stored as given.
        /// </summary>
        public System.DateTime UseDate
        {
            set
            {
                this._UseDate = value;
                this._UseDate_Status = true;
            }
            get
            {
                return this._UseDate;
            }
        }

        public bool UseDate_View_Status
        {
            set
            {
                this._UseDate_Status = value;
            }
            get
            {
                return this._UseDate_Status;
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

        /// <summary>
        /// UserName and CreateUserName are separate fields with separate flags; assigning one
        /// leaves the other's value and flag unchanged.
        /// </summary>
        public string UserName
        {
            set
            {
                this._UserName = value;
                this._UserName_Status = true;
            }
            get
            {
                return this._UserName;
            }
        }

        public bool UserName_View_Status
        {
            set
            {
                this._UserName_Status = value;
            }
            get
            {
                return this._UserName_Status;
            }
        }

        public string Name
        {
            set
            {
                this._Name = value;
                this._Name_Status = true;
            }
            get
            {
                return this._Name;
            }
        }

        public bool Name_View_Status
        {
            set
            {
                this._Name_Status = value;
            }
            get
            {
                return this._Name_Status;
            }
        }

        public string CreateUserName
        {
            set
            {
                this._CreateUserName = value;
                this._CreateUserName_Status = true;
            }
            get
            {
                return this._CreateUserName;
            }
        }

        public bool CreateUserName_View_Status
        {
            set
            {
                this._CreateUserName_Status = value;
            }
            get
            {
                return this._CreateUserName_Status;
            }
        }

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

        /// <summary>
        /// Score is a double like Amount; the setter stores any double, including negatives or NaN,
        /// and flags it.
        /// </summary>
        public double Score
        {
            set
            {
                this._Score = value;
                this._Score_Status = true;
            }
            get
            {
                return this._Score;
            }
        }

        public bool Score_View_Status
        {
            set
            {
                this._Score_Status = value;
            }
            get
            {
                return this._Score_Status;
            }
        }

        /// <summary>
        /// CreateUserID is independent of UserID; setting one leaves the other's value and flag
        /// untouched.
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

        /// <summary>
        /// Last flag pair; while all eighteen value properties are unassigned, every View_Status
        /// property returns false.
        /// </summary>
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
    }

}
