/*
 * Holds one row's values for the WorkStepEmail table, keyed by ID, with a role, step, user and
 * work identifier. Every value property has a companion flag: its setter stores the value and
 * raises the flag, and the _View_Status property reads or overwrites the flag alone. All five
 * flags start false and all five integers start at 0, so an unassigned field and a field assigned
 * 0 differ only in their flags.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class WorkStepEmailInfo
    {
        /// <summary>
        /// Each int field pairs with the bool field after it, and the two change together only
        /// through the value setter.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _RoleID = 0;
        private bool _RoleID_Status = false;
        private int _StepID = 0;
        private bool _StepID_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        private int _WorkID = 0;
        private bool _WorkID_Status = false;

        public string TableName
        {
            get
            {
                return "WorkStepEmail";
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
                // Raising the flag here is what tells an assigned ID apart from the default; ID =
                // 0 gives the same _ID as no assignment, but _ID_Status becomes true.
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

        public int RoleID
        {
            set
            {
                this._RoleID = value;
                this._RoleID_Status = true;
            }
            get
            {
                return this._RoleID;
            }
        }

        public bool RoleID_View_Status
        {
            set
            {
                // Writing false clears the mark without resetting RoleID, so the getter still
                // returns the previous value.
                this._RoleID_Status = value;
            }
            get
            {
                return this._RoleID_Status;
            }
        }

        public int StepID
        {
            set
            {
                this._StepID = value;
                this._StepID_Status = true;
            }
            get
            {
                return this._StepID;
            }
        }

        public bool StepID_View_Status
        {
            set
            {
                this._StepID_Status = value;
            }
            get
            {
                return this._StepID_Status;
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
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }

        public int WorkID
        {
            set
            {
                this._WorkID = value;
                this._WorkID_Status = true;
            }
            get
            {
                return this._WorkID;
            }
        }

        public bool WorkID_View_Status
        {
            set
            {
                // This can also set the flag true while WorkID is still at its default of 0.
                this._WorkID_Status = value;
            }
            get
            {
                return this._WorkID_Status;
            }
        }
    }

}
