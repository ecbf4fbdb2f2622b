/*
 * Holds one EU_AD row keyed by ListID, with sixteen values covering names, column and type IDs,
 * sizes, an image path, a link, ordering, a flag and a registration time. Every value is paired
 * with a private bool that starts false, is set to true by that value's setter, and can be read or
 * overwritten through the matching _View_Status property without touching the value. A caller can
 * fill only some properties and later learn from the flags which were supplied. TableName and
 * PrimaryKey return constants, so the table and key column never vary per instance.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Serializable, so a binary copy keeps each value together with its status flag, preserving
    /// which fields were assigned.
    /// </summary>
    [Serializable]
    public class EU_ADInfo
    {
        /// <summary>
        /// Key value; it defaults to 0 with its flag false, so a fresh instance carries no key
        /// until ListID is assigned.
        /// </summary>
        private int _ListID = 0;
        private bool _ListID_Status = false;
        private int _AdColumnID = 0;
        private bool _AdColumnID_Status = false;
        private string _AdName;
        private bool _AdName_Status = false;
        /// <summary>
        /// ADplayTime is a bare int with no unit given in this class; its setter accepts any value,
        /// including negatives.
        /// </summary>
        private int _ADplayTime = 0;
        private bool _ADplayTime_Status = false;
        private int _AdTypeID = 0;
        private bool _AdTypeID_Status = false;
        /// <summary>
        /// BookCategory and UserType are strings rather than numeric IDs, so any text, including
        /// null, is stored as given.
        /// </summary>
        private string _BookCategory;
        private bool _BookCategory_Status = false;
        private int _CompanyID = 0;
        private bool _CompanyID_Status = false;
        private string _Content;
        private bool _Content_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// Height and Width are ints here, while EU_AdColumnInfo keeps ADHeight and ADWidth as
        /// strings; this class does no conversion between them.
        /// </summary>
        private int _Height = 0;
        private bool _Height_Status = false;
        private string _ImagePath;
        private bool _ImagePath_Status = false;
        private int _OrderID = 0;
        private bool _OrderID_Status = false;
        /// <summary>
        /// Unlike the int fields, RegTime has no initializer; it still starts at default(DateTime).
        /// </summary>
        private System.DateTime _RegTime;
        private bool _RegTime_Status = false;
        private string _Url;
        private bool _Url_Status = false;
        private string _UserType;
        private bool _UserType_Status = false;
        private int _Width = 0;
        private bool _Width_Status = false;

        public string TableName
        {
            get
            {
                return "EU_AD";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "ListID";
            }
        }

        public int ListID
        {
            set
            {
                // Assigning ListID also marks it, so an explicit key of 0 is told apart from a
                // never-set key only through this flag.
                this._ListID = value;
                this._ListID_Status = true;
            }
            get
            {
                return this._ListID;
            }
        }

        public bool ListID_View_Status
        {
            set
            {
                this._ListID_Status = value;
            }
            get
            {
                return this._ListID_Status;
            }
        }

        public int AdColumnID
        {
            set
            {
                // AdColumnID and AdTypeID are plain ints; the class does not confirm that a row
                // with that ID exists anywhere.
                this._AdColumnID = value;
                this._AdColumnID_Status = true;
            }
            get
            {
                return this._AdColumnID;
            }
        }

        public bool AdColumnID_View_Status
        {
            set
            {
                // Clearing this flag keeps _AdColumnID intact; reassigning AdColumnID raises it
                // again.
                this._AdColumnID_Status = value;
            }
            get
            {
                return this._AdColumnID_Status;
            }
        }

        public string AdName
        {
            set
            {
                this._AdName = value;
                this._AdName_Status = true;
            }
            get
            {
                return this._AdName;
            }
        }

        public bool AdName_View_Status
        {
            set
            {
                this._AdName_Status = value;
            }
            get
            {
                return this._AdName_Status;
            }
        }

        public int ADplayTime
        {
            set
            {
                this._ADplayTime = value;
                this._ADplayTime_Status = true;
            }
            get
            {
                return this._ADplayTime;
            }
        }

        public bool ADplayTime_View_Status
        {
            set
            {
                this._ADplayTime_Status = value;
            }
            get
            {
                return this._ADplayTime_Status;
            }
        }

        public int AdTypeID
        {
            set
            {
                this._AdTypeID = value;
                this._AdTypeID_Status = true;
            }
            get
            {
                return this._AdTypeID;
            }
        }

        public bool AdTypeID_View_Status
        {
            set
            {
                this._AdTypeID_Status = value;
            }
            get
            {
                return this._AdTypeID_Status;
            }
        }

        public string BookCategory
        {
            set
            {
                this._BookCategory = value;
                this._BookCategory_Status = true;
            }
            get
            {
                return this._BookCategory;
            }
        }

        public bool BookCategory_View_Status
        {
            set
            {
                this._BookCategory_Status = value;
            }
            get
            {
                return this._BookCategory_Status;
            }
        }

        public int CompanyID
        {
            set
            {
                // CompanyID takes any int and marks it assigned; the class holds no link to a
                // company record.
                this._CompanyID = value;
                this._CompanyID_Status = true;
            }
            get
            {
                return this._CompanyID;
            }
        }

        public bool CompanyID_View_Status
        {
            set
            {
                this._CompanyID_Status = value;
            }
            get
            {
                return this._CompanyID_Status;
            }
        }

        public string Content
        {
            set
            {
                // Content may be any length or null; the setter neither trims nor checks it.
                this._Content = value;
                this._Content_Status = true;
            }
            get
            {
                return this._Content;
            }
        }

        public bool Content_View_Status
        {
            set
            {
                this._Content_Status = value;
            }
            get
            {
                return this._Content_Status;
            }
        }

        public int Flag
        {
            set
            {
                // Flag is just another int value; its assigned state lives in _Flag_Status, not in
                // Flag itself.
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
                // Setting true without a prior Flag assignment marks the default 0 as assigned.
                this._Flag_Status = value;
            }
            get
            {
                return this._Flag_Status;
            }
        }

        public int Height
        {
            set
            {
                this._Height = value;
                this._Height_Status = true;
            }
            get
            {
                return this._Height;
            }
        }

        public bool Height_View_Status
        {
            set
            {
                this._Height_Status = value;
            }
            get
            {
                return this._Height_Status;
            }
        }

        public string ImagePath
        {
            set
            {
                // ImagePath is kept as an unchecked string; nothing here confirms a file exists at
                // it.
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

        public int OrderID
        {
            set
            {
                // OrderID accepts duplicates across instances; nothing here compares it with other
                // rows.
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

        public System.DateTime RegTime
        {
            set
            {
                // An explicitly assigned default(DateTime) looks the same as an unset RegTime by
                // value; only the flag raised here tells them apart.
                this._RegTime = value;
                this._RegTime_Status = true;
            }
            get
            {
                return this._RegTime;
            }
        }

        public bool RegTime_View_Status
        {
            set
            {
                this._RegTime_Status = value;
            }
            get
            {
                return this._RegTime_Status;
            }
        }

        public string Url
        {
            set
            {
                // Url is stored without parsing; a relative or malformed string is accepted and
                // flagged.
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
                this._Url_Status = value;
            }
            get
            {
                return this._Url_Status;
            }
        }

        public string UserType
        {
            set
            {
                // UserType is kept as text, so numeric-looking values are not parsed.
                this._UserType = value;
                this._UserType_Status = true;
            }
            get
            {
                return this._UserType;
            }
        }

        public bool UserType_View_Status
        {
            set
            {
                // Clearing this flag does not null _UserType; the old text stays readable through
                // UserType.
                this._UserType_Status = value;
            }
            get
            {
                return this._UserType_Status;
            }
        }

        public int Width
        {
            set
            {
                this._Width = value;
                this._Width_Status = true;
            }
            get
            {
                return this._Width;
            }
        }

        public bool Width_View_Status
        {
            set
            {
                // Every value property here follows the same store-then-mark pattern, with no
                // cross-field checks such as Width against Height.
                this._Width_Status = value;
            }
            get
            {
                return this._Width_Status;
            }
        }
    }

}
