/*
 * Holds one BookDescription record: an ID, a BID and a Description string. Each value has a
 * private boolean that its setter flips to true. The matching _View_Status accessor reads or
 * overwrites that boolean directly. TableName and PrimaryKey are constant strings available on
 * every instance.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookDescriptionInfo
    {
        /// <summary>
        /// Each value field is paired with a status flag that starts false.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _BID = 0;
        private bool _BID_Status = false;
        private string _Description;
        private bool _Description_Status = false;

        public string TableName
        {
            get
            {
                return "BookDescription";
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

        /// <summary>
        /// BID reads 0 before assignment. Only BID_View_Status tells an explicit 0 from an
        /// untouched field.
        /// </summary>
        public int BID
        {
            set
            {
                this._BID = value;
                this._BID_Status = true;
            }
            get
            {
                return this._BID;
            }
        }

        public bool BID_View_Status
        {
            set
            {
                this._BID_Status = value;
            }
            get
            {
                return this._BID_Status;
            }
        }

        /// <summary>
        /// Description takes any string, including null, and the assignment alone raises its flag.
        /// </summary>
        public string Description
        {
            set
            {
                this._Description = value;
                this._Description_Status = true;
            }
            get
            {
                return this._Description;
            }
        }

        /// <summary>
        /// Writing true here without setting Description marks a null value as assigned.
        /// </summary>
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
    }

}
