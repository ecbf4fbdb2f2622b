/*
 * Holds one row of the MessageReply table as plain values, each paired with a bool flag that
 * records whether that value has been assigned. Every value setter stores its value and then sets
 * the matching flag to true. The matching _View_Status property reads or overwrites only the flag
 * and leaves the value alone. TableName and PrimaryKey return fixed strings for the table and its
 * key column. A new instance has all flags false, ints at 0, strings null and CreateTime at
 * DateTime.MinValue.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// With runtime serialization every private field is written, status flags included, so a
    /// restored copy keeps both the values and which of them were assigned.
    /// </summary>
    [Serializable]
    public class MessageReplyInfo
    {
        /// <summary>
        /// Each field from here on pairs with the _Status field after it. The int starts at 0 and
        /// its flag at false, so an untouched ID and one explicitly set to 0 both read 0 and differ
        /// only in _ID_Status.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Content;
        private bool _Content_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _IsRead = 0;
        private bool _IsRead_Status = false;
        private int _MsgID = 0;
        private bool _MsgID_Status = false;
        private int _OrderID = 0;
        private bool _OrderID_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        private string _UserName;
        private bool _UserName_Status = false;

        /// <summary>
        /// Constant table name; it depends on no field or flag.
        /// </summary>
        public string TableName
        {
            get
            {
                return "MessageReply";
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
        /// Example: on a new instance ID reads 0 and ID_View_Status reads false; after ID = 0 the
        /// value is still 0 but the flag is true.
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

        /// <summary>
        /// Writes only the flag. Setting it to false after ID = 5 leaves ID at 5 with the flag
        /// cleared. Setting it to true without assigning ID marks the default 0 as assigned.
        /// </summary>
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
                this._Content_Status = value;
            }
            get
            {
                return this._Content_Status;
            }
        }

        /// <summary>
        /// CreateTime is a value type and can never be null. Before assignment it reads
        /// DateTime.MinValue, and only its flag shows that no time was set.
        /// </summary>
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

        public int MsgID
        {
            set
            {
                this._MsgID = value;
                this._MsgID_Status = true;
            }
            get
            {
                return this._MsgID;
            }
        }

        public bool MsgID_View_Status
        {
            set
            {
                this._MsgID_Status = value;
            }
            get
            {
                return this._MsgID_Status;
            }
        }

        public int OrderID
        {
            set
            {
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

        /// <summary>
        /// UserName may be assigned null and the setter still sets the flag to true, so an assigned
        /// null can be told apart from a name that was never set.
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
    }

}
