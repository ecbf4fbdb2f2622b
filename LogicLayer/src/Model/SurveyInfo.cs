/*
 * Represents one row of the Survey table: id, creation time, creating user, Flag, IsRadio and
 * name. Every value has a private status flag that is false at construction and set to true
 * whenever the value's setter runs, including when the same or a default value is written. The
 * _View_Status properties read or replace a flag alone, so code can mark a value as set or unset
 * without changing it. TableName and PrimaryKey return fixed strings and have no setters.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class SurveyInfo
    {
        private int _SurveyID = 0;
        private bool _SurveyID_Status = false;
        /// <summary>
        /// DateTime is a value type, so before any assignment this holds DateTime.MinValue rather
        /// than null; _CreateTime_Status is the only sign that no time was given.
        /// </summary>
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _CreateUserID = 0;
        private bool _CreateUserID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// Held as an int rather than a bool; nothing in this class limits it to 0 or 1.
        /// </summary>
        private int _IsRadio = 0;
        private bool _IsRadio_Status = false;
        /// <summary>
        /// Null until SurveyName is set; assigning null also turns _SurveyName_Status on.
        /// </summary>
        private string _SurveyName;
        private bool _SurveyName_Status = false;

        public string TableName
        {
            get
            {
                return "Survey";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "SurveyID";
            }
        }

        public int SurveyID
        {
            set
            {
                this._SurveyID = value;
                this._SurveyID_Status = true;
            }
            get
            {
                return this._SurveyID;
            }
        }

        public bool SurveyID_View_Status
        {
            set
            {
                this._SurveyID_Status = value;
            }
            get
            {
                return this._SurveyID_Status;
            }
        }

        public System.DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
                // Marks the time as given even if the value written is DateTime.MinValue, the same
                // as the unset default.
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

        public int CreateUserID
        {
            set
            {
                this._CreateUserID = value;
                this._CreateUserID_Status = true;
            }
            get
            {
                return this._CreateUserID;
            }
        }

        public bool CreateUserID_View_Status
        {
            set
            {
                this._CreateUserID_Status = value;
            }
            get
            {
                return this._CreateUserID_Status;
            }
        }

        public int Flag
        {
            set
            {
                this._Flag = value;
                // Flag is a plain int; the FlagType enum lists 0, 1 and -1, but this setter
                // accepts any number.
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

        public int IsRadio
        {
            set
            {
                this._IsRadio = value;
                this._IsRadio_Status = true;
            }
            get
            {
                return this._IsRadio;
            }
        }

        public bool IsRadio_View_Status
        {
            set
            {
                this._IsRadio_Status = value;
            }
            get
            {
                return this._IsRadio_Status;
            }
        }

        public string SurveyName
        {
            set
            {
                this._SurveyName = value;
                this._SurveyName_Status = true;
            }
            get
            {
                return this._SurveyName;
            }
        }

        public bool SurveyName_View_Status
        {
            set
            {
                // After SurveyName = "x", setting false here leaves SurveyName returning "x"; only
                // the flag changes.
                this._SurveyName_Status = value;
            }
            get
            {
                return this._SurveyName_Status;
            }
        }
    }

}
