/*
 * Holds the integer values for one row of the FunctionRole table, with a flag beside each value
 * that records whether it has been assigned. Each value setter stores its value and sets its flag,
 * and each _View_Status property reads or overwrites the flag alone. TableName and PrimaryKey
 * return fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class FunctionRoleInfo
    {
        private int _ID = 0;
        /// <summary>
        /// Every status flag starts false, so a new instance reports no field as assigned even
        /// though each value already reads 0.
        /// </summary>
        private bool _ID_Status = false;
        private int _FunctionID = 0;
        private bool _FunctionID_Status = false;
        private int _RoleID = 0;
        private bool _RoleID_Status = false;
        private int _Type = 0;
        private bool _Type_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;

        /// <summary>
        /// Constant, independent of every field.
        /// </summary>
        public string TableName
        {
            get
            {
                return "FunctionRole";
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
        /// Assigning always sets the flag, even for the default: ID = 0 leaves ID at 0 but turns
        /// ID_View_Status from false to true, which is how an explicit 0 is told apart from an
        /// untouched one.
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
        /// Writes only the flag: setting it false after ID = 5 keeps 5 but reports it unassigned,
        /// while setting it true on a new instance reports an assigned 0.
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

        public int FunctionID
        {
            set
            {
                this._FunctionID = value;
                this._FunctionID_Status = true;
            }
            get
            {
                return this._FunctionID;
            }
        }

        public bool FunctionID_View_Status
        {
            set
            {
                this._FunctionID_Status = value;
            }
            get
            {
                return this._FunctionID_Status;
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
                this._RoleID_Status = value;
            }
            get
            {
                return this._RoleID_Status;
            }
        }

        /// <summary>
        /// Type and UserID follow the same store-and-flag pattern as ID.
        /// </summary>
        public int Type
        {
            set
            {
                this._Type = value;
                this._Type_Status = true;
            }
            get
            {
                return this._Type;
            }
        }

        public bool Type_View_Status
        {
            set
            {
                this._Type_Status = value;
            }
            get
            {
                return this._Type_Status;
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
    }

}
