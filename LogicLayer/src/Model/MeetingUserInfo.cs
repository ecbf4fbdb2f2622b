/*
 * Carries one MeetingUser row as fifteen values, each paired with a private bool that records
 * whether the value has been assigned. Assigning a value property stores the value and raises its
 * flag; the matching _View_Status property reads or overwrites only that flag. Values mix strings,
 * ints and one DateTime, and none is validated, trimmed or converted. TableName and PrimaryKey
 * return fixed strings, and no setter touches another property's value or flag.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Serialization copies all thirty private fields, so the flags survive a round trip alongside
    /// the values.
    /// </summary>
    [Serializable]
    public class MeetingUserInfo
    {
        /// <summary>
        /// On a new instance the ints read 0, CreateTime reads default(DateTime), the strings read
        /// null and every flag reads false; telling "set to 0" from "never set" requires looking at
        /// the flag.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Attachment;
        private bool _Attachment_Status = false;
        private string _AttachmentName;
        private bool _AttachmentName_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _DepartID = 0;
        private bool _DepartID_Status = false;
        private string _Email;
        private bool _Email_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _Mark;
        private bool _Mark_Status = false;
        private string _Mobile;
        private bool _Mobile_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        private string _QQ;
        private bool _QQ_Status = false;
        private string _Sex;
        private bool _Sex_Status = false;
        /// <summary>
        /// The Status column is an int whose own flag is named _Status_Status and is exposed as
        /// Status_View_Status; the two are separate values, so Status = 0 sets Status_View_Status
        /// to true.
        /// </summary>
        private int _Status = 0;
        private bool _Status_Status = false;
        private int _Type = 0;
        private bool _Type_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "MeetingUser";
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
                // ID is listed as PrimaryKey, but the setter treats it like any other field: any
                // int, including 0 or negative, is stored and flagged.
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

        public string Attachment
        {
            set
            {
                // Attachment and AttachmentName are independent pairs: assigning Attachment raises
                // only _Attachment_Status, so AttachmentName_View_Status stays false until
                // AttachmentName is assigned.
                this._Attachment = value;
                this._Attachment_Status = true;
            }
            get
            {
                return this._Attachment;
            }
        }

        public bool Attachment_View_Status
        {
            set
            {
                this._Attachment_Status = value;
            }
            get
            {
                return this._Attachment_Status;
            }
        }

        public string AttachmentName
        {
            set
            {
                this._AttachmentName = value;
                this._AttachmentName_Status = true;
            }
            get
            {
                return this._AttachmentName;
            }
        }

        public bool AttachmentName_View_Status
        {
            set
            {
                this._AttachmentName_Status = value;
            }
            get
            {
                return this._AttachmentName_Status;
            }
        }

        public System.DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
                // CreateTime takes the DateTime exactly as given, Kind included; nothing here
                // fills it with the current time.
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

        public int DepartID
        {
            set
            {
                // DepartID is a plain int with no range check; 0 set explicitly and 0 by default
                // differ only in DepartID_View_Status.
                this._DepartID = value;
                this._DepartID_Status = true;
            }
            get
            {
                return this._DepartID;
            }
        }

        public bool DepartID_View_Status
        {
            set
            {
                this._DepartID_Status = value;
            }
            get
            {
                return this._DepartID_Status;
            }
        }

        public string Email
        {
            set
            {
                // Email is stored as given, with no format check; null or an empty string still
                // raises the flag.
                this._Email = value;
                this._Email_Status = true;
            }
            get
            {
                return this._Email;
            }
        }

        public bool Email_View_Status
        {
            set
            {
                this._Email_Status = value;
            }
            get
            {
                return this._Email_Status;
            }
        }

        public int Flag
        {
            set
            {
                this._Flag = value;
                // Flag is an int like Status and Type, and assigning any of them raises only its
                // own flag.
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

        public string Mark
        {
            set
            {
                this._Mark = value;
                this._Mark_Status = true;
            }
            get
            {
                return this._Mark;
            }
        }

        public bool Mark_View_Status
        {
            set
            {
                this._Mark_Status = value;
            }
            get
            {
                return this._Mark_Status;
            }
        }

        public string Mobile
        {
            set
            {
                // Mobile and QQ are strings, so leading zeros or other non-digit text are kept
                // exactly as assigned.
                this._Mobile = value;
                this._Mobile_Status = true;
            }
            get
            {
                return this._Mobile;
            }
        }

        public bool Mobile_View_Status
        {
            set
            {
                this._Mobile_Status = value;
            }
            get
            {
                return this._Mobile_Status;
            }
        }

        public string Name
        {
            set
            {
                this._Name = value;
                // Name = null stores null and sets Name_View_Status to true, which differs from a
                // new instance where Name is null and the flag is false.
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

        public string QQ
        {
            set
            {
                this._QQ = value;
                this._QQ_Status = true;
            }
            get
            {
                return this._QQ;
            }
        }

        public bool QQ_View_Status
        {
            set
            {
                this._QQ_Status = value;
            }
            get
            {
                return this._QQ_Status;
            }
        }

        public string Sex
        {
            set
            {
                // Sex is a string here while Status and Type are ints; each is stored unchanged
                // with no check against a set of allowed values.
                this._Sex = value;
                this._Sex_Status = true;
            }
            get
            {
                return this._Sex;
            }
        }

        public bool Sex_View_Status
        {
            set
            {
                this._Sex_Status = value;
            }
            get
            {
                return this._Sex_Status;
            }
        }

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

        public int Type
        {
            set
            {
                // Type = 5 stores 5 and sets Type_View_Status to true; nothing maps the int to a
                // named value.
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

        public int UserID
        {
            set
            {
                // UserID is stored separately from ID; assigning one leaves the other's value and
                // flag unchanged.
                this._UserID = value;
                this._UserID_Status = true;
            }
            get
            {
                return this._UserID;
            }
        }

        public bool UserID_View_Status
        {
            set
            {
                // Setting false after assigning UserID keeps the number but makes
                // UserID_View_Status report it as unassigned.
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }
    }

}
