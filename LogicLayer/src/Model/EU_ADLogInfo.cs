/*
 * Represents one EU_ADLog row keyed by ID, holding an Ip, a ListID, a RegTime and a UserID. Each
 * value keeps a private flag that the value setter raises and the matching _View_Status property
 * reads or replaces on its own. TableName and PrimaryKey are constant strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class EU_ADLogInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// Ip is plain text; no address format is checked.
        /// </summary>
        private string _Ip;
        private bool _Ip_Status = false;
        /// <summary>
        /// ListID is a plain int, named like EU_ADInfo's key, but this class does not check it
        /// against that table.
        /// </summary>
        private int _ListID = 0;
        private bool _ListID_Status = false;
        /// <summary>
        /// No initializer, so RegTime starts at default(DateTime) until set; the flag tells an
        /// explicit default from none.
        /// </summary>
        private System.DateTime _RegTime;
        private bool _RegTime_Status = false;
        /// <summary>
        /// UserID is a string here, while BookmarkInfo stores UserID as an int; no conversion
        /// happens in this class.
        /// </summary>
        private string _UserID;
        private bool _UserID_Status = false;

        public string TableName
        {
            get
            {
                return "EU_ADLog";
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

        public string Ip
        {
            set
            {
                // A null or empty Ip is stored and still flagged as assigned.
                this._Ip = value;
                this._Ip_Status = true;
            }
            get
            {
                return this._Ip;
            }
        }

        public bool Ip_View_Status
        {
            set
            {
                this._Ip_Status = value;
            }
            get
            {
                return this._Ip_Status;
            }
        }

        public int ListID
        {
            set
            {
                this._ListID = value;
                this._ListID_Status = true;
            }
            get
            {
                return this._ListID;
            }
        }

        public bool ListID_View_Status
        {
            set
            {
                this._ListID_Status = value;
            }
            get
            {
                return this._ListID_Status;
            }
        }

        public System.DateTime RegTime
        {
            set
            {
                this._RegTime = value;
                this._RegTime_Status = true;
            }
            get
            {
                return this._RegTime;
            }
        }

        public bool RegTime_View_Status
        {
            set
            {
                this._RegTime_Status = value;
            }
            get
            {
                return this._RegTime_Status;
            }
        }

        public string UserID
        {
            set
            {
                // Stored as given; a numeric string is not parsed.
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
                // Setting false leaves _UserID readable through UserID.
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }
    }

}
