/*
 * Represents one row of the UserMessage table: id, creation time, Flag, two user ids (FromUserID
 * and UserID), message text, a related id, a type and the Zan and ZanList strings. Every value is
 * paired with a private status flag that is false after construction and set to true by that
 * value's setter, whatever value is written. The _View_Status properties expose each flag for
 * reading or overwriting on its own, leaving the value alone, so the set of assigned values can be
 * inspected or edited independently of the data. TableName and PrimaryKey return fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class UserMessageInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// Defaults to DateTime.MinValue, not null, until CreateTime is assigned; only
        /// _CreateTime_Status shows whether a time was given.
        /// </summary>
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// FromUserID and UserID are separate ints; nothing here requires them to differ or to be
        /// non-zero.
        /// </summary>
        private int _FromUserID = 0;
        private bool _FromUserID_Status = false;
        /// <summary>
        /// Null until Message is assigned; an empty or null message still turns _Message_Status on.
        /// </summary>
        private string _Message;
        private bool _Message_Status = false;
        private int _RelID = 0;
        private bool _RelID_Status = false;
        /// <summary>
        /// Type is a raw int; SubmitType.Msg (8) is documented as a UserMessage.Type value, but the
        /// setter accepts any number.
        /// </summary>
        private int _Type = 0;
        private bool _Type_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        /// <summary>
        /// Zan and ZanList are stored as opaque strings; this class neither parses nor checks their
        /// contents.
        /// </summary>
        private string _Zan;
        private bool _Zan_Status = false;
        private string _ZanList;
        private bool _ZanList_Status = false;

        public string TableName
        {
            get
            {
                return "UserMessage";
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

        public int Flag
        {
            set
            {
                this._Flag = value;
                // Flag is stored as a plain int; FlagType lists 0, 1 and -1, yet any value is
                // accepted and marks the flag.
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

        public int FromUserID
        {
            set
            {
                this._FromUserID = value;
                this._FromUserID_Status = true;
            }
            get
            {
                return this._FromUserID;
            }
        }

        public bool FromUserID_View_Status
        {
            set
            {
                this._FromUserID_Status = value;
            }
            get
            {
                return this._FromUserID_Status;
            }
        }

        public string Message
        {
            set
            {
                this._Message = value;
                this._Message_Status = true;
            }
            get
            {
                return this._Message;
            }
        }

        public bool Message_View_Status
        {
            set
            {
                this._Message_Status = value;
            }
            get
            {
                return this._Message_Status;
            }
        }

        public int RelID
        {
            set
            {
                this._RelID = value;
                // RelID = 0 still sets _RelID_Status, so zero and never-assigned are told apart
                // only by the flag.
                this._RelID_Status = true;
            }
            get
            {
                return this._RelID;
            }
        }

        public bool RelID_View_Status
        {
            set
            {
                this._RelID_Status = value;
            }
            get
            {
                return this._RelID_Status;
            }
        }

        public int Type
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
                // Writing false hides the assignment of Type without resetting it, so Type still
                // returns the old number.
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

        public string Zan
        {
            set
            {
                this._Zan = value;
                // Any write, null included, sets _Zan_Status.
                this._Zan_Status = true;
            }
            get
            {
                return this._Zan;
            }
        }

        public bool Zan_View_Status
        {
            set
            {
                this._Zan_Status = value;
            }
            get
            {
                return this._Zan_Status;
            }
        }

        public string ZanList
        {
            set
            {
                this._ZanList = value;
                // Marks ZanList as assigned on every write, including writes of null.
                this._ZanList_Status = true;
            }
            get
            {
                return this._ZanList;
            }
        }

        public bool ZanList_View_Status
        {
            set
            {
                // Writing true without assigning ZanList marks a null list as assigned.
                this._ZanList_Status = value;
            }
            get
            {
                return this._ZanList_Status;
            }
        }
    }

}
