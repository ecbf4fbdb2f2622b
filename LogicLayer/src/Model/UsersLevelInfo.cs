/*
 * Holds one level record with a value-plus-flag layout. Each property's setter stores the value
 * and raises a private boolean, and a matching _View_Status property reads or overwrites that
 * boolean without touching the value. A fresh instance reports every flag false while its getters
 * already return defaults, so callers can tell assigned columns from untouched ones only through
 * the flags. Fixed TableName and PrimaryKey strings accompany the columns, and every column takes
 * part in the flag scheme, with no derived properties.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Serialization covers every private field, so the flags survive a round trip along with the
    /// values.
    /// </summary>
    [Serializable]
    public class UsersLevelInfo
    {
        /// <summary>
        /// Each value field is followed by its flag. Numeric values start at 0, Description and
        /// Name at null, CreateTime at DateTime.MinValue, and every flag at false.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _BookPriceLimit = 0;
        private bool _BookPriceLimit_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private string _Description;
        private bool _Description_Status = false;
        /// <summary>
        /// This _DownLoadCount is a flagged column of this class and a separate field from
        /// UsersInfo.DownLoadCount, which has no flag; an assignment to one never changes the
        /// other.
        /// </summary>
        private int _DownLoadCount = 0;
        private bool _DownLoadCount_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _IsAllowUserApply = 0;
        private bool _IsAllowUserApply_Status = false;
        /// <summary>
        /// The Is-prefixed columns are ints rather than bools, so any int is accepted; nothing here
        /// limits them to 0 and 1.
        /// </summary>
        private int _IsAutoPass = 0;
        private bool _IsAutoPass_Status = false;
        private int _IsAutoPassGroup = 0;
        private bool _IsAutoPassGroup_Status = false;
        private int _IsFreeDownLoad = 0;
        private bool _IsFreeDownLoad_Status = false;
        private int _IsFreeDownLoadDays = 0;
        private bool _IsFreeDownLoadDays_Status = false;
        private int _IsFreeDownLoadTotal = 0;
        private bool _IsFreeDownLoadTotal_Status = false;
        private int _IsFreeRead = 0;
        private bool _IsFreeRead_Status = false;
        private int _IsNoAd = 0;
        private bool _IsNoAd_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        /// <summary>
        /// _Score and _ScorePrice are the only double columns here; every other numeric column is
        /// an int.
        /// </summary>
        private double _Score = 0;
        private bool _Score_Status = false;
        private double _ScorePrice = 0;
        private bool _ScorePrice_Status = false;
        private int _Space = 0;
        private bool _Space_Status = false;
        private int _TotalDownLoadCount = 0;
        private bool _TotalDownLoadCount_Status = false;
        private int _UpLoadCount = 0;
        private bool _UpLoadCount_Status = false;
        private int _UserGroupLimit = 0;
        private bool _UserGroupLimit_Status = false;
        private int _ValidDays = 0;
        private bool _ValidDays_Status = false;
        private int _VipLevel = 0;
        private bool _VipLevel_Status = false;

        /// <summary>
        /// TableName and PrimaryKey return constants and have no setter or flag, so they cannot
        /// change per instance and add no serialized state.
        /// </summary>
        public string TableName
        {
            get
            {
                return "UsersLevel";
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
        /// Setting ID to any value, 0 included, raises the flag; the flag records that the setter
        /// ran, not that the value changed.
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
        /// Clearing this flag leaves _ID untouched. A later ID assignment raises it again, so the
        /// flag must be cleared after the last assignment for the clearing to stick.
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

        public int BookPriceLimit
        {
            set
            {
                this._BookPriceLimit = value;
                this._BookPriceLimit_Status = true;
            }
            get
            {
                return this._BookPriceLimit;
            }
        }

        public bool BookPriceLimit_View_Status
        {
            set
            {
                this._BookPriceLimit_Status = value;
            }
            get
            {
                return this._BookPriceLimit_Status;
            }
        }

        /// <summary>
        /// An unassigned CreateTime returns DateTime.MinValue; only CreateTime_View_Status shows
        /// whether that value came from the setter.
        /// </summary>
        public System.DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
                this._CreateTime_Status = true;
            }
            get
            {
                return this._CreateTime;
            }
        }

        public bool CreateTime_View_Status
        {
            set
            {
                this._CreateTime_Status = value;
            }
            get
            {
                return this._CreateTime_Status;
            }
        }

        /// <summary>
        /// Null assigned here still raises the flag, so a flagged Description may be null.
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

        public int DownLoadCount
        {
            set
            {
                this._DownLoadCount = value;
                this._DownLoadCount_Status = true;
            }
            get
            {
                return this._DownLoadCount;
            }
        }

        public bool DownLoadCount_View_Status
        {
            set
            {
                this._DownLoadCount_Status = value;
            }
            get
            {
                return this._DownLoadCount_Status;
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

        public int IsAllowUserApply
        {
            set
            {
                this._IsAllowUserApply = value;
                this._IsAllowUserApply_Status = true;
            }
            get
            {
                return this._IsAllowUserApply;
            }
        }

        public bool IsAllowUserApply_View_Status
        {
            set
            {
                this._IsAllowUserApply_Status = value;
            }
            get
            {
                return this._IsAllowUserApply_Status;
            }
        }

        public int IsAutoPass
        {
            set
            {
                this._IsAutoPass = value;
                this._IsAutoPass_Status = true;
            }
            get
            {
                return this._IsAutoPass;
            }
        }

        public bool IsAutoPass_View_Status
        {
            set
            {
                this._IsAutoPass_Status = value;
            }
            get
            {
                return this._IsAutoPass_Status;
            }
        }

        public int IsAutoPassGroup
        {
            set
            {
                this._IsAutoPassGroup = value;
                this._IsAutoPassGroup_Status = true;
            }
            get
            {
                return this._IsAutoPassGroup;
            }
        }

        public bool IsAutoPassGroup_View_Status
        {
            set
            {
                this._IsAutoPassGroup_Status = value;
            }
            get
            {
                return this._IsAutoPassGroup_Status;
            }
        }

        /// <summary>
        /// IsFreeDownLoad, IsFreeDownLoadDays and IsFreeDownLoadTotal each keep their own value and
        /// flag; setting one leaves the other two and their flags unchanged.
        /// </summary>
        public int IsFreeDownLoad
        {
            set
            {
                this._IsFreeDownLoad = value;
                this._IsFreeDownLoad_Status = true;
            }
            get
            {
                return this._IsFreeDownLoad;
            }
        }

        public bool IsFreeDownLoad_View_Status
        {
            set
            {
                this._IsFreeDownLoad_Status = value;
            }
            get
            {
                return this._IsFreeDownLoad_Status;
            }
        }

        public int IsFreeDownLoadDays
        {
            set
            {
                this._IsFreeDownLoadDays = value;
                this._IsFreeDownLoadDays_Status = true;
            }
            get
            {
                return this._IsFreeDownLoadDays;
            }
        }

        public bool IsFreeDownLoadDays_View_Status
        {
            set
            {
                this._IsFreeDownLoadDays_Status = value;
            }
            get
            {
                return this._IsFreeDownLoadDays_Status;
            }
        }

        public int IsFreeDownLoadTotal
        {
            set
            {
                this._IsFreeDownLoadTotal = value;
                this._IsFreeDownLoadTotal_Status = true;
            }
            get
            {
                return this._IsFreeDownLoadTotal;
            }
        }

        public bool IsFreeDownLoadTotal_View_Status
        {
            set
            {
                this._IsFreeDownLoadTotal_Status = value;
            }
            get
            {
                return this._IsFreeDownLoadTotal_Status;
            }
        }

        public int IsFreeRead
        {
            set
            {
                this._IsFreeRead = value;
                this._IsFreeRead_Status = true;
            }
            get
            {
                return this._IsFreeRead;
            }
        }

        public bool IsFreeRead_View_Status
        {
            set
            {
                this._IsFreeRead_Status = value;
            }
            get
            {
                return this._IsFreeRead_Status;
            }
        }

        public int IsNoAd
        {
            set
            {
                this._IsNoAd = value;
                this._IsNoAd_Status = true;
            }
            get
            {
                return this._IsNoAd;
            }
        }

        public bool IsNoAd_View_Status
        {
            set
            {
                this._IsNoAd_Status = value;
            }
            get
            {
                return this._IsNoAd_Status;
            }
        }

        /// <summary>
        /// Name is stored as given with no trimming or length check, and assigning the same text
        /// twice still leaves the flag true.
        /// </summary>
        public string Name
        {
            set
            {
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

        public double Score
        {
            set
            {
                this._Score = value;
                this._Score_Status = true;
            }
            get
            {
                return this._Score;
            }
        }

        public bool Score_View_Status
        {
            set
            {
                this._Score_Status = value;
            }
            get
            {
                return this._Score_Status;
            }
        }

        /// <summary>
        /// Any double is stored unchanged, including negative values, NaN and infinities, and each
        /// raises the flag.
        /// </summary>
        public double ScorePrice
        {
            set
            {
                this._ScorePrice = value;
                this._ScorePrice_Status = true;
            }
            get
            {
                return this._ScorePrice;
            }
        }

        public bool ScorePrice_View_Status
        {
            set
            {
                this._ScorePrice_Status = value;
            }
            get
            {
                return this._ScorePrice_Status;
            }
        }

        public int Space
        {
            set
            {
                this._Space = value;
                this._Space_Status = true;
            }
            get
            {
                return this._Space;
            }
        }

        public bool Space_View_Status
        {
            set
            {
                this._Space_Status = value;
            }
            get
            {
                return this._Space_Status;
            }
        }

        /// <summary>
        /// No check relates TotalDownLoadCount to DownLoadCount, so either may be larger than the
        /// other.
        /// </summary>
        public int TotalDownLoadCount
        {
            set
            {
                this._TotalDownLoadCount = value;
                this._TotalDownLoadCount_Status = true;
            }
            get
            {
                return this._TotalDownLoadCount;
            }
        }

        public bool TotalDownLoadCount_View_Status
        {
            set
            {
                this._TotalDownLoadCount_Status = value;
            }
            get
            {
                return this._TotalDownLoadCount_Status;
            }
        }

        public int UpLoadCount
        {
            set
            {
                this._UpLoadCount = value;
                this._UpLoadCount_Status = true;
            }
            get
            {
                return this._UpLoadCount;
            }
        }

        public bool UpLoadCount_View_Status
        {
            set
            {
                this._UpLoadCount_Status = value;
            }
            get
            {
                return this._UpLoadCount_Status;
            }
        }

        public int UserGroupLimit
        {
            set
            {
                this._UserGroupLimit = value;
                this._UserGroupLimit_Status = true;
            }
            get
            {
                return this._UserGroupLimit;
            }
        }

        public bool UserGroupLimit_View_Status
        {
            set
            {
                this._UserGroupLimit_Status = value;
            }
            get
            {
                return this._UserGroupLimit_Status;
            }
        }

        /// <summary>
        /// ValidDays has no range check; 0 and negative values are stored and flagged like any
        /// other int.
        /// </summary>
        public int ValidDays
        {
            set
            {
                this._ValidDays = value;
                this._ValidDays_Status = true;
            }
            get
            {
                return this._ValidDays;
            }
        }

        public bool ValidDays_View_Status
        {
            set
            {
                this._ValidDays_Status = value;
            }
            get
            {
                return this._ValidDays_Status;
            }
        }

        public int VipLevel
        {
            set
            {
                this._VipLevel = value;
                this._VipLevel_Status = true;
            }
            get
            {
                return this._VipLevel;
            }
        }

        /// <summary>
        /// For example, after VipLevel = 3 this returns true. Setting it false keeps VipLevel at 3
        /// but makes it look unassigned, and assigning VipLevel = 3 again restores the flag.
        /// </summary>
        public bool VipLevel_View_Status
        {
            set
            {
                this._VipLevel_Status = value;
            }
            get
            {
                return this._VipLevel_Status;
            }
        }
    }

}
