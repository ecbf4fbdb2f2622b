/*
 * Models one EU_AdColumn row keyed by ID, with ADHeight, ADWidth and ColumnName. Each value is
 * stored beside a private flag that its setter sets to true and that the matching _View_Status
 * property reads or overwrites without touching the value.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class EU_AdColumnInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// ADHeight and ADWidth are strings, not ints as Height and Width are in EU_ADInfo; this
        /// class does no numeric parsing, so any text is accepted.
        /// </summary>
        private string _ADHeight;
        private bool _ADHeight_Status = false;
        private string _ADWidth;
        private bool _ADWidth_Status = false;
        private string _ColumnName;
        private bool _ColumnName_Status = false;

        public string TableName
        {
            get
            {
                return "EU_AdColumn";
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
                // An ID of 0 set explicitly looks like the default; only _ID_Status shows it was
                // assigned.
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

        public string ADHeight
        {
            set
            {
                // An empty or non-numeric height is stored and flagged like any other string.
                this._ADHeight = value;
                this._ADHeight_Status = true;
            }
            get
            {
                return this._ADHeight;
            }
        }

        public bool ADHeight_View_Status
        {
            set
            {
                this._ADHeight_Status = value;
            }
            get
            {
                return this._ADHeight_Status;
            }
        }

        public string ADWidth
        {
            set
            {
                this._ADWidth = value;
                this._ADWidth_Status = true;
            }
            get
            {
                return this._ADWidth;
            }
        }

        public bool ADWidth_View_Status
        {
            set
            {
                this._ADWidth_Status = value;
            }
            get
            {
                return this._ADWidth_Status;
            }
        }

        public string ColumnName
        {
            set
            {
                // ColumnName is not checked for uniqueness or null.
                this._ColumnName = value;
                this._ColumnName_Status = true;
            }
            get
            {
                return this._ColumnName;
            }
        }

        public bool ColumnName_View_Status
        {
            set
            {
                // Clearing the flag keeps the name; assigning ColumnName again sets it back to
                // true.
                this._ColumnName_Status = value;
            }
            get
            {
                return this._ColumnName_Status;
            }
        }
    }

}
