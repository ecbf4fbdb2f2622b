/*
 * Holds one row of the EU_AdLogExport table: an int ID plus thirteen string fields, each paired
 * with a private flag that records whether the field was assigned. Each setter stores its value
 * and turns that flag on. The matching X_View_Status property reads or overwrites the same flag. A
 * caller can therefore tell a field set to null or 0 from one never touched. TableName and
 * PrimaryKey are fixed strings with no setter and no flag.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Marked serializable, so formatters that copy private fields carry each _Status flag along
    /// with its value, and a copy keeps the same record of which fields were assigned. There is no
    /// constructor, so every new instance starts from the field initializers below.
    /// </summary>
    [Serializable]
    public class EU_AdLogExportInfo
    {
        /// <summary>
        /// _ID starts at 0, every string field starts as null and every _Status flag starts as
        /// false. A fresh instance therefore reports no field as assigned until a setter runs.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// AdColumnID and AdType are strings rather than numbers, so digits are kept as text
        /// exactly as given, leading zeros included.
        /// </summary>
        private string _AdColumnID;
        private bool _AdColumnID_Status = false;
        private string _AdName;
        private bool _AdName_Status = false;
        private string _AdType;
        private bool _AdType_Status = false;
        private string _ChineseName;
        private bool _ChineseName_Status = false;
        private string _City;
        private bool _City_Status = false;
        private string _CompanyName;
        private bool _CompanyName_Status = false;
        private string _Department;
        private bool _Department_Status = false;
        private string _Ip;
        private bool _Ip_Status = false;
        private string _Mobile;
        private bool _Mobile_Status = false;
        private string _Province;
        private bool _Province_Status = false;
        /// <summary>
        /// RegTime is a string, not a DateTime, and nothing here parses it. Any text, including an
        /// empty string, is stored and marked as assigned.
        /// </summary>
        private string _RegTime;
        private bool _RegTime_Status = false;
        private string _Sex;
        private bool _Sex_Status = false;
        private string _Title;
        private bool _Title_Status = false;

        /// <summary>
        /// Always returns "EU_AdLogExport". It has no setter and no status flag, so it cannot
        /// differ between instances.
        /// </summary>
        public string TableName
        {
            get
            {
                return "EU_AdLogExport";
            }
        }

        /// <summary>
        /// The key column name "ID" is the same as the name of the ID property below, so a lookup
        /// of that property by this name finds it.
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        /// <summary>
        /// The setter marks ID as assigned whatever the value. Assigning 0 leaves the number
        /// unchanged but still turns _ID_Status from false to true.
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
        /// Shares _ID_Status with the ID setter. For example, after ID = 5 the flag is true;
        /// setting ID_View_Status = false makes it false again while ID still reads 5. Setting it
        /// true without touching ID marks the default 0 as assigned.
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

        public string AdColumnID
        {
            set
            {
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

        public string AdType
        {
            set
            {
                this._AdType = value;
                this._AdType_Status = true;
            }
            get
            {
                return this._AdType;
            }
        }

        public bool AdType_View_Status
        {
            set
            {
                this._AdType_Status = value;
            }
            get
            {
                return this._AdType_Status;
            }
        }

        public string ChineseName
        {
            set
            {
                this._ChineseName = value;
                this._ChineseName_Status = true;
            }
            get
            {
                return this._ChineseName;
            }
        }

        public bool ChineseName_View_Status
        {
            set
            {
                this._ChineseName_Status = value;
            }
            get
            {
                return this._ChineseName_Status;
            }
        }

        public string City
        {
            set
            {
                this._City = value;
                this._City_Status = true;
            }
            get
            {
                return this._City;
            }
        }

        public bool City_View_Status
        {
            set
            {
                this._City_Status = value;
            }
            get
            {
                return this._City_Status;
            }
        }

        public string CompanyName
        {
            set
            {
                this._CompanyName = value;
                this._CompanyName_Status = true;
            }
            get
            {
                return this._CompanyName;
            }
        }

        public bool CompanyName_View_Status
        {
            set
            {
                this._CompanyName_Status = value;
            }
            get
            {
                return this._CompanyName_Status;
            }
        }

        public string Department
        {
            set
            {
                this._Department = value;
                this._Department_Status = true;
            }
            get
            {
                return this._Department;
            }
        }

        public bool Department_View_Status
        {
            set
            {
                this._Department_Status = value;
            }
            get
            {
                return this._Department_Status;
            }
        }

        /// <summary>
        /// Ip and Mobile accept any string, including null; neither setter checks the format, and
        /// both mark their field in every case.
        /// </summary>
        public string Ip
        {
            set
            {
                this._Ip = value;
                this._Ip_Status = true;
            }
            get
            {
                return this._Ip;
            }
        }

        public bool Ip_View_Status
        {
            set
            {
                this._Ip_Status = value;
            }
            get
            {
                return this._Ip_Status;
            }
        }

        public string Mobile
        {
            set
            {
                this._Mobile = value;
                this._Mobile_Status = true;
            }
            get
            {
                return this._Mobile;
            }
        }

        public bool Mobile_View_Status
        {
            set
            {
                this._Mobile_Status = value;
            }
            get
            {
                return this._Mobile_Status;
            }
        }

        public string Province
        {
            set
            {
                this._Province = value;
                this._Province_Status = true;
            }
            get
            {
                return this._Province;
            }
        }

        public bool Province_View_Status
        {
            set
            {
                this._Province_Status = value;
            }
            get
            {
                return this._Province_Status;
            }
        }

        public string RegTime
        {
            set
            {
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

        /// <summary>
        /// Sex is free text; no fixed set of values is enforced here.
        /// </summary>
        public string Sex
        {
            set
            {
                this._Sex = value;
                this._Sex_Status = true;
            }
            get
            {
                return this._Sex;
            }
        }

        public bool Sex_View_Status
        {
            set
            {
                this._Sex_Status = value;
            }
            get
            {
                return this._Sex_Status;
            }
        }

        public string Title
        {
            set
            {
                this._Title = value;
                this._Title_Status = true;
            }
            get
            {
                return this._Title;
            }
        }

        /// <summary>
        /// Like every View_Status property here, setting it false unmarks Title without resetting
        /// Title to null.
        /// </summary>
        public bool Title_View_Status
        {
            set
            {
                this._Title_Status = value;
            }
            get
            {
                return this._Title_Status;
            }
        }
    }

}
