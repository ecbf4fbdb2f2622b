/*
 * Represents one record with int, string and DateTime properties, where each property setter also
 * raises a private flag marking that property as assigned. The *_View_Status properties expose
 * those flags for reading and direct overwriting, independent of the stored values. A new instance
 * has every flag false, ints at 0, strings null and CreateTime at DateTime.MinValue. TableName and
 * PrimaryKey are fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookRecommendViewInfo
    {
        /// <summary>
        /// Each value field sits directly above its flag; keep that pairing when adding a property
        /// so its setter has a flag to raise.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _DocID = 0;
        private bool _DocID_Status = false;
        /// <summary>
        /// The two string fields, _NodeCode and _Title, start null rather than empty.
        /// </summary>
        private string _NodeCode;
        private bool _NodeCode_Status = false;
        private int _Sequence = 0;
        private bool _Sequence_Status = false;
        private string _Title;
        private bool _Title_Status = false;

        public string TableName
        {
            get
            {
                // Same value for every instance; not derived from any field.
                return "BookRecommendView";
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

        public string NodeCode
        {
            set
            {
                // Stores the reference as given, null or empty included, and sets _NodeCode_Status
                // true in both cases.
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

        /// <summary>
        /// Reads or overwrites only _Sequence_Status. Example: after Sequence = 3, writing false
        /// leaves Sequence at 3 with the flag false.
        /// </summary>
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

        public string Title
        {
            set
            {
                // The string is stored without trimming or length checks, then the flag is set.
                this._Title = value;
                this._Title_Status = true;
            }
            get
            {
                return this._Title;
            }
        }

        /// <summary>
        /// Writing true here with no prior Title assignment marks the field as set while Title
        /// still returns null.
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
