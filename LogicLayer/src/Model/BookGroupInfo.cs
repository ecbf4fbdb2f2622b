/*
 * Holds one row of the BookGroup table in thirteen columns, from counters such as BookCount and
 * ReadCount to texts such as Description, Pic and Tag and two timestamps. Each column pairs a
 * value field with a status flag: assigning the column raises the flag, and the View_Status
 * property reads or overwrites the flag without touching the value. A new instance starts with
 * every flag false, ints at 0, strings at null and both timestamps at DateTime.MinValue. The class
 * enforces no rule between columns, such as UpdateTime not preceding CreateTime, and TableName and
 * PrimaryKey are fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookGroupInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _BookCount = 0;
        private bool _BookCount_Status = false;
        private int _CID = 0;
        private bool _CID_Status = false;
        /// <summary>
        /// Not initialised, so CreateTime reads as DateTime.MinValue until set.
        /// </summary>
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        /// <summary>
        /// Description, Name, Pic and Tag all start as null; a caller formatting them before
        /// assignment receives null, not an empty string.
        /// </summary>
        private string _Description;
        private bool _Description_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _IsTop = 0;
        private bool _IsTop_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        private string _Pic;
        private bool _Pic_Status = false;
        private int _ReadCount = 0;
        private bool _ReadCount_Status = false;
        private string _Tag;
        private bool _Tag_Status = false;
        /// <summary>
        /// Also starts at DateTime.MinValue, independent of CreateTime; neither setter updates the
        /// other.
        /// </summary>
        private System.DateTime _UpdateTime;
        private bool _UpdateTime_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "BookGroup";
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

        public int BookCount
        {
            set
            {
                // Stores any int as given; the class does not recount books or reject negatives,
                // and assigning 0 still raises BookCount_View_Status.
                this._BookCount = value;
                this._BookCount_Status = true;
            }
            get
            {
                return this._BookCount;
            }
        }

        public bool BookCount_View_Status
        {
            set
            {
                this._BookCount_Status = value;
            }
            get
            {
                return this._BookCount_Status;
            }
        }

        public int CID
        {
            set
            {
                // Stores the value without any lookup or check; the flag is raised for every
                // assignment, including 0.
                this._CID = value;
                this._CID_Status = true;
            }
            get
            {
                return this._CID;
            }
        }

        public bool CID_View_Status
        {
            set
            {
                this._CID_Status = value;
            }
            get
            {
                return this._CID_Status;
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

        public string Description
        {
            set
            {
                this._Description = value;
                this._Description_Status = true;
            }
            get
            {
                return this._Description;
            }
        }

        public bool Description_View_Status
        {
            set
            {
                this._Description_Status = value;
            }
            get
            {
                return this._Description_Status;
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

        public int IsTop
        {
            set
            {
                // IsTop is an int rather than a bool and is not range checked, so values other
                // than 0 and 1 are kept unchanged.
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

        public string Pic
        {
            set
            {
                // Pic is kept as plain text; no format or path check is made here, and null is
                // accepted and flagged as set.
                this._Pic = value;
                this._Pic_Status = true;
            }
            get
            {
                return this._Pic;
            }
        }

        public bool Pic_View_Status
        {
            set
            {
                this._Pic_Status = value;
            }
            get
            {
                return this._Pic_Status;
            }
        }

        public int ReadCount
        {
            set
            {
                // ReadCount is replaced, not incremented; a caller that adds one reading must read
                // the old value, add 1 and assign the sum, for example 41 + 1 = 42.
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

        public string Tag
        {
            set
            {
                // The whole Tag string is stored as one value; any splitting into separate tags
                // happens outside this class.
                this._Tag = value;
                this._Tag_Status = true;
            }
            get
            {
                return this._Tag;
            }
        }

        public bool Tag_View_Status
        {
            set
            {
                this._Tag_Status = value;
            }
            get
            {
                return this._Tag_Status;
            }
        }

        public System.DateTime UpdateTime
        {
            set
            {
                // Assigning DateTime.MinValue explicitly still raises the flag, so a set but
                // empty-looking timestamp is told apart only through UpdateTime_View_Status.
                this._UpdateTime = value;
                this._UpdateTime_Status = true;
            }
            get
            {
                return this._UpdateTime;
            }
        }

        public bool UpdateTime_View_Status
        {
            // Writing true marks the current UpdateTime, possibly DateTime.MinValue, as set
            // without assigning a time.
            set
            {
                this._UpdateTime_Status = value;
            }
            get
            {
                return this._UpdateTime_Status;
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
                // Clearing this flag leaves the stored UserID in place; only the mark changes.
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }
    }

}
