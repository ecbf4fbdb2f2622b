/*
 * Holds one BookComment record of ten values, such as the comment text, its author, the document
 * it refers to and a read marker. Each value has a private field and a private status boolean. A
 * value setter writes both, storing the value and flagging it as assigned. The _View_Status
 * accessors let a caller inspect, clear or force that flag without touching the value. TableName
 * and PrimaryKey return fixed literals, so every instance gives the same names next to its own
 * data and per-field set state.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookCommentInfo
    {
        /// <summary>
        /// Each value is paired with a _Status flag that starts false. Ints start at 0, strings at
        /// null, and CreateTime at default(DateTime).
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Comment;
        private bool _Comment_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _DocID = 0;
        private bool _DocID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _IP;
        private bool _IP_Status = false;
        private int _IsRead = 0;
        private bool _IsRead_Status = false;
        private string _PicUrl;
        private bool _PicUrl_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        private string _UserName;
        private bool _UserName_Status = false;

        /// <summary>
        /// The returned name is a literal and is not stored in any field, so it cannot differ
        /// between instances.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookComment";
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
        /// Comment accepts any string, including null or "", and either one raises
        /// Comment_View_Status.
        /// </summary>
        public string Comment
        {
            set
            {
                this._Comment = value;
                this._Comment_Status = true;
            }
            get
            {
                return this._Comment;
            }
        }

        public bool Comment_View_Status
        {
            set
            {
                this._Comment_Status = value;
            }
            get
            {
                return this._Comment_Status;
            }
        }

        /// <summary>
        /// Until a caller assigns CreateTime, it reads default(DateTime). Nothing here fills in the
        /// current time.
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

        /// <summary>
        /// DocID is stored as given. Nothing in this class checks it against any other record.
        /// </summary>
        public int DocID
        {
            set
            {
                this._DocID = value;
                this._DocID_Status = true;
            }
            get
            {
                return this._DocID;
            }
        }

        public bool DocID_View_Status
        {
            set
            {
                this._DocID_Status = value;
            }
            get
            {
                return this._DocID_Status;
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

        /// <summary>
        /// IP is kept as a plain string with no format check, so any text is stored and flagged.
        /// </summary>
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
        /// IsRead is an int, not a bool. Assigning 2, for example, stores 2 and sets
        /// IsRead_View_Status to true.
        /// </summary>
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

        /// <summary>
        /// PicUrl is stored unchanged and is not validated or combined with any other value here.
        /// </summary>
        public string PicUrl
        {
            set
            {
                this._PicUrl = value;
                this._PicUrl_Status = true;
            }
            get
            {
                return this._PicUrl;
            }
        }

        public bool PicUrl_View_Status
        {
            set
            {
                this._PicUrl_Status = value;
            }
            get
            {
                return this._PicUrl_Status;
            }
        }

        /// <summary>
        /// UserID and UserName are independent fields. Setting one neither sets nor checks the
        /// other.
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
        /// After UserName is assigned, clearing UserName_View_Status keeps the name readable but
        /// reports it as not set.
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

        /// <summary>
        /// Writing true here on a fresh object marks UserName as set while it still holds null.
        /// </summary>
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
