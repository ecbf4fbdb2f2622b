/*
 * Holds one BookCategory record of seven values, each stored in a private field with a companion
 * boolean that says whether it has been assigned. Every value setter writes the field and sets its
 * flag to true. The paired _View_Status property exposes that flag for reading or direct
 * overwriting, independent of the value. TableName and PrimaryKey are constant strings returned
 * alongside the data, so a caller can read the values, the set/unset state of each, and the fixed
 * names from one object.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookCategoryInfo
    {
        /// <summary>
        /// Each value field has a _Status flag that starts false. Int fields start at 0 and string
        /// fields start at null.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _BookCount = 0;
        private bool _BookCount_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _Level = 0;
        private bool _Level_Status = false;
        private string _NodeCode;
        private bool _NodeCode_Status = false;
        private int _ParentID = 0;
        private bool _ParentID_Status = false;
        private int _Sequence = 0;
        private bool _Sequence_Status = false;
        private string _Title;
        private bool _Title_Status = false;

        /// <summary>
        /// TableName and PrimaryKey are getter-only and return literals, so they cannot be changed
        /// per instance.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookCategory";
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
        /// Any assignment raises ID_View_Status, including assigning the value the field already
        /// holds.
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
        /// Clearing this flag leaves ID unchanged. A caller that later reads ID still gets the last
        /// assigned number.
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

        /// <summary>
        /// BookCount takes any int without a range check, so a negative count is stored and flagged
        /// like any other value.
        /// </summary>
        public int BookCount
        {
            set
            {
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
        /// Level is stored exactly as given. No other property here reads or adjusts it.
        /// </summary>
        public int Level
        {
            set
            {
                this._Level = value;
                this._Level_Status = true;
            }
            get
            {
                return this._Level;
            }
        }

        public bool Level_View_Status
        {
            set
            {
                this._Level_Status = value;
            }
            get
            {
                return this._Level_Status;
            }
        }

        /// <summary>
        /// NodeCode is null until assigned. Assigning null explicitly still sets
        /// NodeCode_View_Status to true.
        /// </summary>
        public string NodeCode
        {
            set
            {
                this._NodeCode = value;
                this._NodeCode_Status = true;
            }
            get
            {
                return this._NodeCode;
            }
        }

        public bool NodeCode_View_Status
        {
            set
            {
                this._NodeCode_Status = value;
            }
            get
            {
                return this._NodeCode_Status;
            }
        }

        /// <summary>
        /// Example: on a fresh object, ParentID reads 0 with its flag false. After ParentID = 0 it
        /// still reads 0, but the flag is now true.
        /// </summary>
        public int ParentID
        {
            set
            {
                this._ParentID = value;
                this._ParentID_Status = true;
            }
            get
            {
                return this._ParentID;
            }
        }

        public bool ParentID_View_Status
        {
            set
            {
                this._ParentID_Status = value;
            }
            get
            {
                return this._ParentID_Status;
            }
        }

        /// <summary>
        /// Sequence, like the other ints, has no bound. Two objects may hold the same Sequence,
        /// because nothing here compares instances.
        /// </summary>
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
        /// An empty string counts as an assignment: Title = "" sets Title_View_Status to true.
        /// </summary>
        public string Title
        {
            set
            {
                this._Title = value;
                this._Title_Status = true;
            }
            get
            {
                return this._Title;
            }
        }

        /// <summary>
        /// Setting this to true on a fresh object marks Title as set while it still holds null.
        /// </summary>
        public bool Title_View_Status
        {
            set
            {
                this._Title_Status = value;
            }
            get
            {
                return this._Title_Status;
            }
        }
    }

}
