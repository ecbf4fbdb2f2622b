/*
 * Carries one Message row as sixteen values, each paired with a private bool that its value setter
 * raises and its _View_Status property reads or replaces without touching the value. Two nested
 * enums name one value each for the int columns Type and SysType, but the properties stay int and
 * never convert. TableName and PrimaryKey return fixed strings. No setter changes another
 * property, so related columns such as IsRead and ToUserIsRead or ReplyCount and ReplyDate are not
 * kept in step by this class.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// The nested enums are types, not instance data, so serialization carries only the thirty-two
    /// value and flag fields.
    /// </summary>
    [Serializable]
    public class MessageInfo
    {
        /// <summary>
        /// 消息类型（Type）
        /// </summary>
        public enum MessageType { 系统消息 = 1 }

        /// <summary>
        /// 系统消息的类别（SysType）
        /// </summary>
        public enum SysMessageType { 系统操作 = 2 }

        /// <summary>
        /// Flags start false, ints 0, DateTimes default(DateTime) and strings null; a flag changes
        /// only through its value setter or its _View_Status setter.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Content;
        private bool _Content_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// IsRead is an int rather than a bool, so any number can be stored; IsRead = 2 is kept as
        /// 2 and raises the flag.
        /// </summary>
        private int _IsRead = 0;
        private bool _IsRead_Status = false;
        private int _OrderID = 0;
        private bool _OrderID_Status = false;
        /// <summary>
        /// ReaderList is a single string; no code here splits, parses or deduplicates its contents.
        /// </summary>
        private string _ReaderList;
        private bool _ReaderList_Status = false;
        /// <summary>
        /// ReplyCount and ReplyDate are separate pairs: ReplyCount = 3 leaves ReplyDate and
        /// ReplyDate_View_Status untouched.
        /// </summary>
        private int _ReplyCount = 0;
        private bool _ReplyCount_Status = false;
        private System.DateTime _ReplyDate;
        private bool _ReplyDate_Status = false;
        private string _Subject;
        private bool _Subject_Status = false;
        private int _SysType = 0;
        private bool _SysType_Status = false;
        private int _ToUserID = 0;
        private bool _ToUserID_Status = false;
        private int _ToUserIsRead = 0;
        private bool _ToUserIsRead_Status = false;
        private int _Type = 0;
        private bool _Type_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        /// <summary>
        /// UserName is not derived from UserID; each must be assigned on its own, and each has its
        /// own flag.
        /// </summary>
        private string _UserName;
        private bool _UserName_Status = false;

        public string TableName
        {
            get
            {
                // TableName has no setter and returns the same string for every instance.
                return "Message";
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
                // ID is the PrimaryKey column, yet the setter accepts any int, including 0 and
                // negatives, and flags it the same way.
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

        public string Content
        {
            set
            {
                // Content and Subject accept null or any length of text and raise their flags
                // either way.
                this._Content = value;
                this._Content_Status = true;
            }
            get
            {
                return this._Content;
            }
        }

        public bool Content_View_Status
        {
            set
            {
                // Lowering this flag keeps _Content, so raising it again later marks the same text
                // as assigned.
                this._Content_Status = value;
            }
            get
            {
                return this._Content_Status;
            }
        }

        public System.DateTime CreateTime
        {
            set
            {
                // Assigning default(DateTime) raises the flag, making the default distinguishable
                // from never assigning.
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

        public int Flag
        {
            set
            {
                // Flag is stored unchanged; Flag = 0 on a new instance leaves the value at 0 but
                // turns Flag_View_Status true.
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

        public int IsRead
        {
            set
            {
                this._IsRead = value;
                this._IsRead_Status = true;
            }
            get
            {
                return this._IsRead;
            }
        }

        public bool IsRead_View_Status
        {
            set
            {
                this._IsRead_Status = value;
            }
            get
            {
                return this._IsRead_Status;
            }
        }

        public int OrderID
        {
            set
            {
                // OrderID is stored as given, with no check against any other row; 0 assigned
                // explicitly raises OrderID_View_Status.
                this._OrderID = value;
                this._OrderID_Status = true;
            }
            get
            {
                return this._OrderID;
            }
        }

        public bool OrderID_View_Status
        {
            set
            {
                this._OrderID_Status = value;
            }
            get
            {
                return this._OrderID_Status;
            }
        }

        public string ReaderList
        {
            set
            {
                this._ReaderList = value;
                this._ReaderList_Status = true;
            }
            get
            {
                return this._ReaderList;
            }
        }

        public bool ReaderList_View_Status
        {
            set
            {
                this._ReaderList_Status = value;
            }
            get
            {
                return this._ReaderList_Status;
            }
        }

        public int ReplyCount
        {
            set
            {
                // No increment logic exists: ReplyCount holds whatever int is assigned, negative
                // values included.
                this._ReplyCount = value;
                this._ReplyCount_Status = true;
            }
            get
            {
                return this._ReplyCount;
            }
        }

        public bool ReplyCount_View_Status
        {
            set
            {
                this._ReplyCount_Status = value;
            }
            get
            {
                return this._ReplyCount_Status;
            }
        }

        public System.DateTime ReplyDate
        {
            set
            {
                this._ReplyDate = value;
                // ReplyDate changes only when assigned; nothing here copies CreateTime or the
                // current time into it.
                this._ReplyDate_Status = true;
            }
            get
            {
                return this._ReplyDate;
            }
        }

        public bool ReplyDate_View_Status
        {
            set
            {
                this._ReplyDate_Status = value;
            }
            get
            {
                return this._ReplyDate_Status;
            }
        }

        public string Subject
        {
            set
            {
                this._Subject = value;
                this._Subject_Status = true;
            }
            get
            {
                return this._Subject;
            }
        }

        public bool Subject_View_Status
        {
            set
            {
                this._Subject_Status = value;
            }
            get
            {
                return this._Subject_Status;
            }
        }

        public int SysType
        {
            set
            {
                // SysType holds an int, so the enum member needs a cast: SysType =
                // (int)MessageInfo.SysMessageType.系统操作 stores 2. Other numbers are accepted as
                // well.
                this._SysType = value;
                this._SysType_Status = true;
            }
            get
            {
                return this._SysType;
            }
        }

        public bool SysType_View_Status
        {
            set
            {
                this._SysType_Status = value;
            }
            get
            {
                return this._SysType_Status;
            }
        }

        public int ToUserID
        {
            set
            {
                // ToUserID is independent of UserID; setting one never raises the other's flag.
                this._ToUserID = value;
                this._ToUserID_Status = true;
            }
            get
            {
                return this._ToUserID;
            }
        }

        public bool ToUserID_View_Status
        {
            set
            {
                this._ToUserID_Status = value;
            }
            get
            {
                return this._ToUserID_Status;
            }
        }

        public int ToUserIsRead
        {
            set
            {
                // ToUserIsRead is a separate int from IsRead, with its own flag; assigning one
                // does not change the other.
                this._ToUserIsRead = value;
                this._ToUserIsRead_Status = true;
            }
            get
            {
                return this._ToUserIsRead;
            }
        }

        public bool ToUserIsRead_View_Status
        {
            set
            {
                this._ToUserIsRead_Status = value;
            }
            get
            {
                return this._ToUserIsRead_Status;
            }
        }

        public int Type
        {
            set
            {
                // Type holds an int, so the enum must be cast: Type =
                // (int)MessageInfo.MessageType.系统消息 stores 1 and raises Type_View_Status. No check
                // limits Type to enum values.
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
                // UserID = 0 stores 0 and raises UserID_View_Status, which a new instance reports
                // as false.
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
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }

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
                // Setting false after assigning UserName keeps the text but reports it as
                // unassigned; setting true without assigning marks null as assigned.
                this._UserName_Status = value;
            }
            get
            {
                return this._UserName_Status;
            }
        }
    }

}
