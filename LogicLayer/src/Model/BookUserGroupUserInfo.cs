/*
 * Holds one record that pairs two integer IDs with a flag value, a text mark and a creation time.
 * Each property setter stores the value and sets that property's private flag true. The
 * *_View_Status properties read or overwrite a flag independently of its value. Fresh instances
 * start with every flag false, so assigned properties, even those set to 0 or null, can be told
 * apart from untouched ones.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookUserGroupUserInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// _Mark is the only string field here and starts null.
        /// </summary>
        private string _Mark;
        private bool _Mark_Status = false;
        private int _UserGroupID = 0;
        private bool _UserGroupID_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        /// <summary>
        /// Fixed string, independent of any field.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookUserGroupUser";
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

        public int Flag
        {
            set
            {
                // Any int is stored unchanged; assigning the default 0 still sets the flag true.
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

        public string Mark
        {
            set
            {
                // Assigning null or an empty string still marks Mark as assigned.
                this._Mark = value;
                this._Mark_Status = true;
            }
            get
            {
                return this._Mark;
            }
        }

        public bool Mark_View_Status
        {
            set
            {
                this._Mark_Status = value;
            }
            get
            {
                return this._Mark_Status;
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
        /// Writing this flag does not change UserGroupID. Example: with UserGroupID never assigned,
        /// writing true makes the flag true while the value reads 0.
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
        /// Reads or writes only _UserID_Status; clearing it does not reset UserID to 0.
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
