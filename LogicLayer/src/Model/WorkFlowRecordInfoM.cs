/*
 * Holds one row's values for the WorkFlowRecord table, keyed by ID, together with a flag per field
 * that records whether it has been assigned. Each value setter stores the value and also raises
 * its flag, while the matching _View_Status property reads or overwrites only the flag. The flags
 * start false, so a new instance reports no field as assigned until a setter runs.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class WorkFlowRecordInfoM
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _ObjID = 0;
        private bool _ObjID_Status = false;
        private string _ObjTableName;
        private bool _ObjTableName_Status = false;

        public string TableName
        {
            get
            {
                return "WorkFlowRecord";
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
                // Assigning any value, even 0 or the value already held, turns the flag on; for
                // example ID = 0 leaves _ID at 0 but makes ID_View_Status true.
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
                // Changes only the flag, so setting it false after ID = 5 keeps ID at 5 while
                // reporting it as not set.
                this._ID_Status = value;
            }
            get
            {
                return this._ID_Status;
            }
        }

        public int ObjID
        {
            set
            {
                this._ObjID = value;
                this._ObjID_Status = true;
            }
            get
            {
                return this._ObjID;
            }
        }

        public bool ObjID_View_Status
        {
            set
            {
                this._ObjID_Status = value;
            }
            get
            {
                return this._ObjID_Status;
            }
        }

        public string ObjTableName
        {
            set
            {
                this._ObjTableName = value;
                this._ObjTableName_Status = true;
            }
            get
            {
                return this._ObjTableName;
            }
        }

        public bool ObjTableName_View_Status
        {
            set
            {
                this._ObjTableName_Status = value;
            }
            get
            {
                return this._ObjTableName_Status;
            }
        }
    }

}
