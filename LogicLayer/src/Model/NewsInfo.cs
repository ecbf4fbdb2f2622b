/*
 * Holds one row of the News table as typed values, each paired with a bool flag that records
 * whether the value has been assigned. Each value setter stores its value and sets the matching
 * flag to true, while each _View_Status property reads or writes only the flag. Unlike the other
 * models here, the key column is NewsID rather than ID, as PrimaryKey reports. Ints and the double
 * Score start at 0, strings at null, both DateTimes at DateTime.MinValue, and every flag at false.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Runtime serialization writes every private field, flags included, so a copy restored from a
    /// stream reports the same assigned fields as the original.
    /// </summary>
    [Serializable]
    public class NewsInfo
    {
        /// <summary>
        /// The key is an int starting at 0, and its flag pairs with it like every other field here.
        /// An unsaved instance and one given NewsID = 0 differ only in _NewsID_Status.
        /// </summary>
        private int _NewsID = 0;
        private bool _NewsID_Status = false;
        private int _CategoryID = 0;
        private bool _CategoryID_Status = false;
        /// <summary>
        /// _CreateDate and _MsgReplyDate are value types with no null state; their flags are the
        /// only record of whether either date was set.
        /// </summary>
        private System.DateTime _CreateDate;
        private bool _CreateDate_Status = false;
        private int _IsDisplay = 0;
        private bool _IsDisplay_Status = false;
        private int _IsTop = 0;
        private bool _IsTop_Status = false;
        private string _Keywords;
        private bool _Keywords_Status = false;
        private int _MsgID = 0;
        private bool _MsgID_Status = false;
        private System.DateTime _MsgReplyDate;
        private bool _MsgReplyDate_Status = false;
        private string _NewsContent;
        private bool _NewsContent_Status = false;
        private string _NewsFile;
        private bool _NewsFile_Status = false;
        private int _NewsFlag = 0;
        private bool _NewsFlag_Status = false;
        private string _NewsTitle;
        private bool _NewsTitle_Status = false;
        private string _NewsType;
        private bool _NewsType_Status = false;
        private int _OrderID = 0;
        private bool _OrderID_Status = false;
        private int _ReadCount = 0;
        private bool _ReadCount_Status = false;
        /// <summary>
        /// _Score is the only double in the class. Its default 0 can be told apart from an assigned
        /// 0 only through _Score_Status.
        /// </summary>
        private double _Score = 0;
        private bool _Score_Status = false;
        private int _ScoreType = 0;
        private bool _ScoreType_Status = false;
        private int _Sequence = 0;
        private bool _Sequence_Status = false;
        private int _Status = 0;
        private bool _Status_Status = false;
        private string _URL;
        private bool _URL_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "News";
            }
        }

        /// <summary>
        /// Returns "NewsID" to match the _NewsID field, while the other models in these files name
        /// their key "ID".
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return "NewsID";
            }
        }

        /// <summary>
        /// Example: NewsID = 42 stores 42 and sets NewsID_View_Status to true. A later NewsID = 0
        /// stores 0 and the flag stays true.
        /// </summary>
        public int NewsID
        {
            set
            {
                this._NewsID = value;
                this._NewsID_Status = true;
            }
            get
            {
                return this._NewsID;
            }
        }

        /// <summary>
        /// Overwrites only the flag. After NewsID = 42, setting this to false leaves NewsID at 42
        /// but makes it read as unassigned.
        /// </summary>
        public bool NewsID_View_Status
        {
            set
            {
                this._NewsID_Status = value;
            }
            get
            {
                return this._NewsID_Status;
            }
        }

        public int CategoryID
        {
            set
            {
                this._CategoryID = value;
                this._CategoryID_Status = true;
            }
            get
            {
                return this._CategoryID;
            }
        }

        public bool CategoryID_View_Status
        {
            set
            {
                this._CategoryID_Status = value;
            }
            get
            {
                return this._CategoryID_Status;
            }
        }

        /// <summary>
        /// Any DateTime is stored as given, including DateTime.MinValue, and the flag becomes true
        /// either way.
        /// </summary>
        public System.DateTime CreateDate
        {
            set
            {
                this._CreateDate = value;
                this._CreateDate_Status = true;
            }
            get
            {
                return this._CreateDate;
            }
        }

        public bool CreateDate_View_Status
        {
            set
            {
                this._CreateDate_Status = value;
            }
            get
            {
                return this._CreateDate_Status;
            }
        }

        public int IsDisplay
        {
            set
            {
                this._IsDisplay = value;
                this._IsDisplay_Status = true;
            }
            get
            {
                return this._IsDisplay;
            }
        }

        public bool IsDisplay_View_Status
        {
            set
            {
                this._IsDisplay_Status = value;
            }
            get
            {
                return this._IsDisplay_Status;
            }
        }

        public int IsTop
        {
            set
            {
                this._IsTop = value;
                this._IsTop_Status = true;
            }
            get
            {
                return this._IsTop;
            }
        }

        public bool IsTop_View_Status
        {
            set
            {
                this._IsTop_Status = value;
            }
            get
            {
                return this._IsTop_Status;
            }
        }

        public string Keywords
        {
            set
            {
                this._Keywords = value;
                this._Keywords_Status = true;
            }
            get
            {
                return this._Keywords;
            }
        }

        public bool Keywords_View_Status
        {
            set
            {
                this._Keywords_Status = value;
            }
            get
            {
                return this._Keywords_Status;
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

        /// <summary>
        /// MsgReplyDate is independent of MsgID. Setting one sets neither the other's value nor its
        /// flag.
        /// </summary>
        public System.DateTime MsgReplyDate
        {
            set
            {
                this._MsgReplyDate = value;
                this._MsgReplyDate_Status = true;
            }
            get
            {
                return this._MsgReplyDate;
            }
        }

        public bool MsgReplyDate_View_Status
        {
            set
            {
                this._MsgReplyDate_Status = value;
            }
            get
            {
                return this._MsgReplyDate_Status;
            }
        }

        /// <summary>
        /// The content string is stored as the same reference it was given. Assigning null still
        /// sets _NewsContent_Status to true.
        /// </summary>
        public string NewsContent
        {
            set
            {
                this._NewsContent = value;
                this._NewsContent_Status = true;
            }
            get
            {
                return this._NewsContent;
            }
        }

        public bool NewsContent_View_Status
        {
            set
            {
                this._NewsContent_Status = value;
            }
            get
            {
                return this._NewsContent_Status;
            }
        }

        public string NewsFile
        {
            set
            {
                this._NewsFile = value;
                this._NewsFile_Status = true;
            }
            get
            {
                return this._NewsFile;
            }
        }

        public bool NewsFile_View_Status
        {
            set
            {
                this._NewsFile_Status = value;
            }
            get
            {
                return this._NewsFile_Status;
            }
        }

        public int NewsFlag
        {
            set
            {
                this._NewsFlag = value;
                this._NewsFlag_Status = true;
            }
            get
            {
                return this._NewsFlag;
            }
        }

        public bool NewsFlag_View_Status
        {
            set
            {
                this._NewsFlag_Status = value;
            }
            get
            {
                return this._NewsFlag_Status;
            }
        }

        public string NewsTitle
        {
            set
            {
                this._NewsTitle = value;
                this._NewsTitle_Status = true;
            }
            get
            {
                return this._NewsTitle;
            }
        }

        public bool NewsTitle_View_Status
        {
            set
            {
                this._NewsTitle_Status = value;
            }
            get
            {
                return this._NewsTitle_Status;
            }
        }

        /// <summary>
        /// NewsType is a string. Any value assigned, including null or an empty string, sets the
        /// flag.
        /// </summary>
        public string NewsType
        {
            set
            {
                this._NewsType = value;
                this._NewsType_Status = true;
            }
            get
            {
                return this._NewsType;
            }
        }

        public bool NewsType_View_Status
        {
            set
            {
                this._NewsType_Status = value;
            }
            get
            {
                return this._NewsType_Status;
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

        /// <summary>
        /// The setter stores whatever int it is given, with no counting or range check. For
        /// example, ReadCount = ReadCount + 1 turns 4 into 5 and sets the flag.
        /// </summary>
        public int ReadCount
        {
            set
            {
                this._ReadCount = value;
                this._ReadCount_Status = true;
            }
            get
            {
                return this._ReadCount;
            }
        }

        public bool ReadCount_View_Status
        {
            set
            {
                this._ReadCount_Status = value;
            }
            get
            {
                return this._ReadCount_Status;
            }
        }

        /// <summary>
        /// Example: Score = 4.5 stores 4.5 and sets Score_View_Status to true. A new instance reads
        /// 0 with the flag false.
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

        public int ScoreType
        {
            set
            {
                this._ScoreType = value;
                this._ScoreType_Status = true;
            }
            get
            {
                return this._ScoreType;
            }
        }

        public bool ScoreType_View_Status
        {
            set
            {
                this._ScoreType_Status = value;
            }
            get
            {
                return this._ScoreType_Status;
            }
        }

        public int Sequence
        {
            set
            {
                this._Sequence = value;
                this._Sequence_Status = true;
            }
            get
            {
                return this._Sequence;
            }
        }

        public bool Sequence_View_Status
        {
            set
            {
                this._Sequence_Status = value;
            }
            get
            {
                return this._Sequence_Status;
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
        /// The URL string is stored unchanged, with no format check, and the flag is set even for
        /// null.
        /// </summary>
        public string URL
        {
            set
            {
                this._URL = value;
                this._URL_Status = true;
            }
            get
            {
                return this._URL;
            }
        }

        public bool URL_View_Status
        {
            set
            {
                this._URL_Status = value;
            }
            get
            {
                return this._URL_Status;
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
        /// Like every flag property here, this reads and writes only _UserID_Status. Setting it to
        /// true on a fresh instance marks UserID 0 as assigned.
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
