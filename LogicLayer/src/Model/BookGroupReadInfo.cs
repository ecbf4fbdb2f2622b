/*
 * Holds one row of the BookGroupRead table as three int columns, ID, GroupID and UserID. Each
 * column pairs a value with a status flag that its setter raises and its View_Status property can
 * read or overwrite on its own.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookGroupReadInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// Starts at 0 with its flag false, so an unassigned GroupID and an assigned 0 differ only
        /// in GroupID_View_Status.
        /// </summary>
        private int _GroupID = 0;
        private bool _GroupID_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "BookGroupRead";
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

        public int GroupID
        {
            set
            {
                this._GroupID = value;
                this._GroupID_Status = true;
            }
            get
            {
                return this._GroupID;
            }
        }

        public bool GroupID_View_Status
        {
            set
            {
                this._GroupID_Status = value;
            }
            get
            {
                return this._GroupID_Status;
            }
        }

        public int UserID
        {
            set
            {
                // Stored as given; the class does not guard against a repeated GroupID and UserID
                // pair across rows.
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
    }

}
