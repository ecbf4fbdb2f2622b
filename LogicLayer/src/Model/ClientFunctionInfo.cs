/*
 * Carries one ClientFunction row: ID, Description, Name, ParentID and Url. Each value sits beside
 * a private flag raised by its setter and exposed unchanged through the matching _View_Status
 * property. Since the int values default to 0 and a caller may also set 0, only the flags show
 * which values were supplied. TableName and PrimaryKey are fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class ClientFunctionInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Description;
        private bool _Description_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        /// <summary>
        /// A ParentID of 0 may be the default or an explicit assignment; _ParentID_Status is the
        /// only way to tell.
        /// </summary>
        private int _ParentID = 0;
        private bool _ParentID_Status = false;
        private string _Url;
        private bool _Url_Status = false;

        public string TableName
        {
            get
            {
                return "ClientFunction";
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
                // No validation: negative or zero IDs are stored and flagged like any other.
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

        public string Name
        {
            set
            {
                // A null Name is stored and flagged, so a reader of Name must expect null whether
                // or not Name_View_Status is true.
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

        public int ParentID
        {
            set
            {
                this._ParentID = value;
                this._ParentID_Status = true;
            }
            get
            {
                return this._ParentID;
            }
        }

        public bool ParentID_View_Status
        {
            set
            {
                this._ParentID_Status = value;
            }
            get
            {
                return this._ParentID_Status;
            }
        }

        public string Url
        {
            set
            {
                // Url is kept as an unparsed string; no format check is made.
                this._Url = value;
                this._Url_Status = true;
            }
            get
            {
                return this._Url;
            }
        }

        public bool Url_View_Status
        {
            set
            {
                // Writing true without assigning Url flags a null value as set.
                this._Url_Status = value;
            }
            get
            {
                return this._Url_Status;
            }
        }
    }

}
