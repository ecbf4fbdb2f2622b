/*
 * Models a record that links two integer IDs and carries a creation time. Each ID and time
 * property has a flag that its setter raises and that the *_View_Status property can read or reset
 * alone. A fresh instance has all values at their defaults and all flags false.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookShareFolderUserGroupInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _ShareFolderID = 0;
        private bool _ShareFolderID_Status = false;
        private int _UserGroupID = 0;
        private bool _UserGroupID_Status = false;

        /// <summary>
        /// Constant table string, returned unchanged on every call.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookShareFolderUserGroup";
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

        public int ShareFolderID
        {
            set
            {
                // Any int is stored, 0 included, and the flag is set regardless of the previous
                // value.
                this._ShareFolderID = value;
                this._ShareFolderID_Status = true;
            }
            get
            {
                return this._ShareFolderID;
            }
        }

        public bool ShareFolderID_View_Status
        {
            set
            {
                // Reads or writes only the flag; ShareFolderID keeps its stored number either way.
                this._ShareFolderID_Status = value;
            }
            get
            {
                return this._ShareFolderID_Status;
            }
        }

        public int UserGroupID
        {
            set
            {
                this._UserGroupID = value;
                this._UserGroupID_Status = true;
            }
            get
            {
                return this._UserGroupID;
            }
        }

        /// <summary>
        /// Example: after UserGroupID = 7 and then UserGroupID_View_Status = false, UserGroupID
        /// returns 7 while the flag reads false.
        /// </summary>
        public bool UserGroupID_View_Status
        {
            set
            {
                this._UserGroupID_Status = value;
            }
            get
            {
                return this._UserGroupID_Status;
            }
        }
    }

}
