/*
 * Carries one record's values as properties and keeps a private flag per property recording
 * whether that property has been assigned. Setters store the value and set the flag true. The
 * *_View_Status properties read or overwrite the flag without altering the value, so the value and
 * its flag can diverge. Getters return the stored value whether or not it was ever set. TableName
 * and PrimaryKey give fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookUserGroupInfo
    {
        /// <summary>
        /// Each flag is false on construction and stays false until its setter runs or its
        /// *_View_Status property is written true.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private string _Description;
        private bool _Description_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _IsDefault = 0;
        private bool _IsDefault_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        /// <summary>
        /// _PicUrl, like _Description and _Name, is a string that starts null.
        /// </summary>
        private string _PicUrl;
        private bool _PicUrl_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        /// <summary>
        /// Constant string, the same for every instance.
        /// </summary>
        public string TableName
        {
            get
            {
                return "BookUserGroup";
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

        public string Description
        {
            set
            {
                // The string is stored as given, including null, and the flag is set true either
                // way.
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

        public int IsDefault
        {
            set
            {
                // IsDefault holds any int rather than a bool; assigning 0 still sets
                // _IsDefault_Status true.
                this._IsDefault = value;
                this._IsDefault_Status = true;
            }
            get
            {
                return this._IsDefault;
            }
        }

        public bool IsDefault_View_Status
        {
            set
            {
                this._IsDefault_Status = value;
            }
            get
            {
                return this._IsDefault_Status;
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

        public string PicUrl
        {
            set
            {
                // Stored as given, without trimming or format checks, then flagged as assigned.
                this._PicUrl = value;
                this._PicUrl_Status = true;
            }
            get
            {
                return this._PicUrl;
            }
        }

        /// <summary>
        /// Example: on a new instance, writing true here leaves PicUrl null with the flag true.
        /// Writing false after PicUrl = "x" leaves "x" with the flag false.
        /// </summary>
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
        /// Changes only _UserID_Status; UserID keeps returning _UserID.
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
