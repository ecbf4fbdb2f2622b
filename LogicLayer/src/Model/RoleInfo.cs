/*
 * Represents one row of the Role table as a serializable object: ID, Flag and RoleName are each
 * stored next to a status flag. Each value setter saves the value and turns its flag on, while the
 * matching _View_Status property reads or overwrites only the flag, so a caller can tell which
 * values were assigned since the object was created. TableName and PrimaryKey always return the
 * same strings, naming the table and its key column.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class RoleInfo
    {
        private int _ID = 0;
        /// <summary>
        /// Starts false and changes only through the ID setter or ID_View_Status.
        /// </summary>
        private bool _ID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _RoleName;
        private bool _RoleName_Status = false;

        public string TableName
        {
            get
            {
                return "Role";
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
                // Runs even for ID = 0, so a deliberately assigned zero still counts as set.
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

        public string RoleName
        {
            set
            {
                this._RoleName = value;
                this._RoleName_Status = true;
            }
            get
            {
                return this._RoleName;
            }
        }

        public bool RoleName_View_Status
        {
            set
            {
                this._RoleName_Status = value;
            }
            get
            {
                return this._RoleName_Status;
            }
        }
    }

}
