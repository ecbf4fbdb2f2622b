/*
 * Holds one row of the Functions table, made of integer ids, order and display values plus several
 * strings, with a flag beside each value that records whether it has been assigned. Each value
 * setter stores its argument and sets the matching flag, while each _View_Status property reads or
 * overwrites that flag without touching the value. TableName and PrimaryKey return fixed strings,
 * and the key column is FunctionID. The layout matches FunctionRoleInfo, which also has a
 * FunctionID field.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class FunctionsInfo
    {
        private int _FunctionID = 0;
        private bool _FunctionID_Status = false;
        /// <summary>
        /// The string fields have no initializer and start as null, so while the flag is false a
        /// null here means the field was never assigned.
        /// </summary>
        private string _ExpandURL;
        private bool _ExpandURL_Status = false;
        private string _FunctionName;
        private bool _FunctionName_Status = false;
        private string _ImagePath;
        private bool _ImagePath_Status = false;
        private int _OrderID = 0;
        private bool _OrderID_Status = false;
        private string _Description;
        private bool _Description_Status = false;
        /// <summary>
        /// IsDisplay is an int, not a bool, and any integer is stored as given.
        /// </summary>
        private int _IsDisplay = 0;
        private bool _IsDisplay_Status = false;
        private int _ParentID = 0;
        private bool _ParentID_Status = false;
        private string _URL;
        private bool _URL_Status = false;

        public string TableName
        {
            get
            {
                return "Functions";
            }
        }

        /// <summary>
        /// Returns a string equal to the name of the FunctionID property below.
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return "FunctionID";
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

        /// <summary>
        /// Assigning null still sets the flag: ExpandURL = null leaves the value null but sets
        /// ExpandURL_View_Status to true, so an explicit null differs from an unset one.
        /// </summary>
        public string ExpandURL
        {
            set
            {
                this._ExpandURL = value;
                this._ExpandURL_Status = true;
            }
            get
            {
                return this._ExpandURL;
            }
        }

        /// <summary>
        /// Changes only the flag: clearing it after ExpandURL = "x" keeps "x" in place but reports
        /// the field as unassigned.
        /// </summary>
        public bool ExpandURL_View_Status
        {
            set
            {
                this._ExpandURL_Status = value;
            }
            get
            {
                return this._ExpandURL_Status;
            }
        }

        public string FunctionName
        {
            set
            {
                this._FunctionName = value;
                this._FunctionName_Status = true;
            }
            get
            {
                return this._FunctionName;
            }
        }

        public bool FunctionName_View_Status
        {
            set
            {
                this._FunctionName_Status = value;
            }
            get
            {
                return this._FunctionName_Status;
            }
        }

        public string ImagePath
        {
            set
            {
                this._ImagePath = value;
                this._ImagePath_Status = true;
            }
            get
            {
                return this._ImagePath;
            }
        }

        public bool ImagePath_View_Status
        {
            set
            {
                this._ImagePath_Status = value;
            }
            get
            {
                return this._ImagePath_Status;
            }
        }

        /// <summary>
        /// There is no range check, so OrderID = -1 is stored as -1 and flagged as assigned.
        /// </summary>
        public int OrderID
        {
            set
            {
                this._OrderID = value;
                this._OrderID_Status = true;
            }
            get
            {
                return this._OrderID;
            }
        }

        public bool OrderID_View_Status
        {
            set
            {
                this._OrderID_Status = value;
            }
            get
            {
                return this._OrderID_Status;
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

        public int IsDisplay
        {
            set
            {
                this._IsDisplay = value;
                this._IsDisplay_Status = true;
            }
            get
            {
                return this._IsDisplay;
            }
        }

        public bool IsDisplay_View_Status
        {
            set
            {
                this._IsDisplay_Status = value;
            }
            get
            {
                return this._IsDisplay_Status;
            }
        }

        /// <summary>
        /// ParentID is a plain int, and nothing here checks it against any FunctionID. A value of 0
        /// is both the default and a value that can be set on purpose, and only
        /// ParentID_View_Status tells the two apart.
        /// </summary>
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

        /// <summary>
        /// URL and ExpandURL are separate fields with separate flags, so setting one leaves the
        /// other's value and flag unchanged.
        /// </summary>
        public string URL
        {
            set
            {
                this._URL = value;
                this._URL_Status = true;
            }
            get
            {
                return this._URL;
            }
        }

        /// <summary>
        /// Like every flag accessor, this can be set true while URL is still null.
        /// </summary>
        public bool URL_View_Status
        {
            set
            {
                this._URL_Status = value;
            }
            get
            {
                return this._URL_Status;
            }
        }
    }

}
