/*
 * Models one record of integer values plus a creation time. Each value has a private flag that its
 * setter raises and that the matching *_View_Status property can read or overwrite. Because values
 * and flags change separately, a property can hold a value while its flag is false, or be flagged
 * while still holding its default.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookScoreInfo
    {
        /// <summary>
        /// Fields default to 0, DateTime.MinValue and false until the corresponding setters run.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _DocID = 0;
        private bool _DocID_Status = false;
        private int _Score = 0;
        private bool _Score_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        /// <summary>
        /// Constant string, returned unchanged for every instance.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookScore";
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

        public int Score
        {
            set
            {
                // Any int is accepted, with no range check on Score, and the flag is set true even
                // for 0.
                this._Score = value;
                this._Score_Status = true;
            }
            get
            {
                return this._Score;
            }
        }

        /// <summary>
        /// Toggling this flag leaves _Score untouched, so Score keeps returning the stored number.
        /// </summary>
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
        /// Exposes _UserID_Status only; the UserID getter ignores it and returns _UserID.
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
