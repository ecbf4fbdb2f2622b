/*
 * Holds one user record as plain properties, each paired with a private boolean flag that turns
 * true when the property's setter runs. A matching _View_Status property can read or overwrite
 * that flag. A caller fills values through the setters, may clear or force single flags
 * afterwards, and can then read back both the values and the flags, along with the fixed table and
 * key names the record reports. IsGuest is computed from the ID value alone. The three download
 * counters sit outside the flag scheme: their setters leave no mark, and their _View_Status
 * properties always report false.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// The attribute makes every private field part of the serialized state, the _Status flags
    /// included, so a round-tripped instance keeps which properties had been assigned as well as
    /// their values.
    /// </summary>
    [Serializable]
    public class UsersInfo
    {
        /// <summary>
        /// 用户状态（Status）
        /// </summary>
        public enum UsersInfo_Status { OK = 0 }

        /// <summary>
        /// Every data column uses this two-field layout. The value field starts at its type's
        /// default: 0 for the numbers, null for the strings, DateTime.MinValue for the dates. Its
        /// companion flag starts false, so a fresh instance reports no property as assigned even
        /// though every getter already returns a value.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// A string column's default of null is indistinguishable, through the getter alone, from a
        /// null that was explicitly assigned; only the flag separates the two cases.
        /// </summary>
        private string _Address;
        private bool _Address_Status = false;
        private string _BookCategory;
        private bool _BookCategory_Status = false;
        /// <summary>
        /// _bookCount, _giveScore and _openid keep their lower-case leading letter, and the public
        /// properties and flag properties mirror that spelling exactly. Reflection lookups by name
        /// are case-sensitive by default, so that casing matters to any code that matches
        /// properties by name.
        /// </summary>
        private int _bookCount = 0;
        private bool _bookCount_Status = false;
        private string _City;
        private bool _City_Status = false;
        private string _Company;
        private bool _Company_Status = false;
        private int _CompanyID = 0;
        private bool _CompanyID_Status = false;
        private string _Email;
        private bool _Email_Status = false;
        private string _Fax;
        private bool _Fax_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _FromType = 0;
        private bool _FromType_Status = false;
        private string _Gender;
        private bool _Gender_Status = false;
        /// <summary>
        /// _giveScore and _Score are the only double columns here; all other numeric columns are
        /// ints, and an int assigned to either is widened implicitly.
        /// </summary>
        private double _giveScore = 0;
        private bool _giveScore_Status = false;
        private int _IsInstitutions = 0;
        private bool _IsInstitutions_Status = false;
        private string _LastLoginIP;
        private bool _LastLoginIP_Status = false;
        /// <summary>
        /// The DateTime fields have no initializer, so until assigned they hold DateTime.MinValue.
        /// A getter cannot tell an unset date from an assigned MinValue; only the matching flag
        /// shows whether the setter ran.
        /// </summary>
        private System.DateTime _LastLoginTime;
        private bool _LastLoginTime_Status = false;
        private int _LoginCount = 0;
        private bool _LoginCount_Status = false;
        private string _Mark;
        private bool _Mark_Status = false;
        private string _Mobile;
        private bool _Mobile_Status = false;
        private System.DateTime _Modify;
        private bool _Modify_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        private string _openid;
        private bool _openid_Status = false;
        private string _Password;
        private bool _Password_Status = false;
        private string _Phone;
        private bool _Phone_Status = false;
        private string _PicUrl;
        private bool _PicUrl_Status = false;
        private string _PostCode;
        private bool _PostCode_Status = false;
        private string _Province;
        private bool _Province_Status = false;
        private int _ReadCount = 0;
        private bool _ReadCount_Status = false;
        private System.DateTime _Regdate;
        private bool _Regdate_Status = false;
        /// <summary>
        /// RoleID is a plain int. The RoleType enum declared near the end gives the value 9 a name,
        /// but this field starts at 0, which matches no RoleType member, and any comparison with
        /// the enum needs a cast such as (int)RoleType.高级管理员.
        /// </summary>
        private int _RoleID = 0;
        private bool _RoleID_Status = false;
        private double _Score = 0;
        private bool _Score_Status = false;
        private string _SessionID;
        private bool _SessionID_Status = false;
        private string _ShareInfo;
        private bool _ShareInfo_Status = false;
        /// <summary>
        /// _Status holds a plain int whose default of 0 equals the value of UsersInfo_Status.OK,
        /// though nothing in the class ties the property to that enum. Its flag is the separate
        /// field _Status_Status.
        /// </summary>
        private int _Status = 0;
        private bool _Status_Status = false;
        private string _Title;
        private bool _Title_Status = false;
        private int _TuiguangUserID = 0;
        private bool _TuiguangUserID_Status = false;
        private System.DateTime _UpdateDate;
        private bool _UpdateDate_Status = false;
        private int _UserFocus = 0;
        private bool _UserFocus_Status = false;
        private int _UserIdentityID = 0;
        private bool _UserIdentityID_Status = false;
        private string _UserName;
        private bool _UserName_Status = false;
        private System.DateTime _UsersLevelBeginDate;
        private bool _UsersLevelBeginDate_Status = false;
        private int _UsersLevelID = 0;
        private bool _UsersLevelID_Status = false;
        private int _UserTypeID = 0;
        private bool _UserTypeID_Status = false;

        /// <summary>
        /// TableName and PrimaryKey are get-only and return constants, so every instance reports
        /// the same pair. They have no backing field or flag, so a field-based serializer stores
        /// nothing for them and they cannot vary per instance.
        /// </summary>
        public string TableName
        {
            get
            {
                return "Users";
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
        /// Assigning ID, even assigning 0, sets the flag true; the flag shows that the setter ran,
        /// not that the value changed or differs from the default. IsGuest reads _ID directly, so
        /// this setter also decides whether the record counts as a guest.
        /// </summary>
        public int ID
        {
            set
            {
                this._ID = value;
                // Raising the flag on every assignment is what lets a caller later tell assigned
                // properties from untouched ones. The flag only goes from false to true here,
                // never back; a setter without this line, like DownLoadCount's, leaves no trace.
                this._ID_Status = true;
            }
            get
            {
                return this._ID;
            }
        }

        /// <summary>
        /// This property reads and writes the flag directly and never touches _ID. Setting it false
        /// after assigning ID keeps the value but makes the property look unassigned, while setting
        /// it true marks the current value, default or not, as assigned. Because the ID setter
        /// raises the flag again, the order matters: a flag cleared before the last ID assignment
        /// is set again by that assignment.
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

        /// <summary>
        /// Null is accepted like any other string and still raises the flag, so a flagged string
        /// property may hold null; flag checks say nothing about whether the value is non-null.
        /// </summary>
        public string Address
        {
            set
            {
                this._Address = value;
                this._Address_Status = true;
            }
            get
            {
                return this._Address;
            }
        }

        public bool Address_View_Status
        {
            set
            {
                this._Address_Status = value;
            }
            get
            {
                return this._Address_Status;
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

        /// <summary>
        /// For example, on a new instance bookCount returns 0 and bookCount_View_Status returns
        /// false. After bookCount = 0 the value is still 0 but the flag is true. After
        /// bookCount_View_Status = false the flag is false again while bookCount stays 0.
        /// </summary>
        public int bookCount
        {
            set
            {
                this._bookCount = value;
                this._bookCount_Status = true;
            }
            get
            {
                return this._bookCount;
            }
        }

        public bool bookCount_View_Status
        {
            set
            {
                this._bookCount_Status = value;
            }
            get
            {
                return this._bookCount_Status;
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

        public string Company
        {
            set
            {
                this._Company = value;
                this._Company_Status = true;
            }
            get
            {
                return this._Company;
            }
        }

        public bool Company_View_Status
        {
            set
            {
                this._Company_Status = value;
            }
            get
            {
                return this._Company_Status;
            }
        }

        public int CompanyID
        {
            set
            {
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

        /// <summary>
        /// Email is stored exactly as given; no format check, trimming or case change happens here.
        /// </summary>
        public string Email
        {
            set
            {
                this._Email = value;
                this._Email_Status = true;
            }
            get
            {
                return this._Email;
            }
        }

        public bool Email_View_Status
        {
            set
            {
                this._Email_Status = value;
            }
            get
            {
                return this._Email_Status;
            }
        }

        public string Fax
        {
            set
            {
                this._Fax = value;
                this._Fax_Status = true;
            }
            get
            {
                return this._Fax;
            }
        }

        public bool Fax_View_Status
        {
            set
            {
                this._Fax_Status = value;
            }
            get
            {
                return this._Fax_Status;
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

        public int FromType
        {
            set
            {
                this._FromType = value;
                this._FromType_Status = true;
            }
            get
            {
                return this._FromType;
            }
        }

        public bool FromType_View_Status
        {
            set
            {
                this._FromType_Status = value;
            }
            get
            {
                return this._FromType_Status;
            }
        }

        public string Gender
        {
            set
            {
                this._Gender = value;
                this._Gender_Status = true;
            }
            get
            {
                return this._Gender;
            }
        }

        public bool Gender_View_Status
        {
            set
            {
                this._Gender_Status = value;
            }
            get
            {
                return this._Gender_Status;
            }
        }

        /// <summary>
        /// Any double is stored unchanged, including negative values, NaN and infinities, and each
        /// raises the flag like an ordinary value.
        /// </summary>
        public double giveScore
        {
            set
            {
                this._giveScore = value;
                this._giveScore_Status = true;
            }
            get
            {
                return this._giveScore;
            }
        }

        public bool giveScore_View_Status
        {
            set
            {
                this._giveScore_Status = value;
            }
            get
            {
                return this._giveScore_Status;
            }
        }

        public int IsInstitutions
        {
            set
            {
                this._IsInstitutions = value;
                this._IsInstitutions_Status = true;
            }
            get
            {
                return this._IsInstitutions;
            }
        }

        public bool IsInstitutions_View_Status
        {
            set
            {
                this._IsInstitutions_Status = value;
            }
            get
            {
                return this._IsInstitutions_Status;
            }
        }

        public string LastLoginIP
        {
            set
            {
                this._LastLoginIP = value;
                this._LastLoginIP_Status = true;
            }
            get
            {
                return this._LastLoginIP;
            }
        }

        public bool LastLoginIP_View_Status
        {
            set
            {
                this._LastLoginIP_Status = value;
            }
            get
            {
                return this._LastLoginIP_Status;
            }
        }

        /// <summary>
        /// A DateTime is a value type, so the assigned value is copied in with its Kind unchanged;
        /// no conversion between local and UTC time happens here.
        /// </summary>
        public System.DateTime LastLoginTime
        {
            set
            {
                this._LastLoginTime = value;
                this._LastLoginTime_Status = true;
            }
            get
            {
                return this._LastLoginTime;
            }
        }

        public bool LastLoginTime_View_Status
        {
            set
            {
                this._LastLoginTime_Status = value;
            }
            get
            {
                return this._LastLoginTime_Status;
            }
        }

        /// <summary>
        /// LoginCount has no bounds check. An increment through the property, as in LoginCount++,
        /// runs the getter and then the setter and so raises the flag. In the default unchecked
        /// context a value past int.MaxValue wraps to a negative number.
        /// </summary>
        public int LoginCount
        {
            set
            {
                this._LoginCount = value;
                this._LoginCount_Status = true;
            }
            get
            {
                return this._LoginCount;
            }
        }

        public bool LoginCount_View_Status
        {
            set
            {
                this._LoginCount_Status = value;
            }
            get
            {
                return this._LoginCount_Status;
            }
        }

        public string Mark
        {
            set
            {
                this._Mark = value;
                this._Mark_Status = true;
            }
            get
            {
                return this._Mark;
            }
        }

        public bool Mark_View_Status
        {
            set
            {
                this._Mark_Status = value;
            }
            get
            {
                return this._Mark_Status;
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

        /// <summary>
        /// Modify and UpdateDate are independent fields; assigning one neither updates the other
        /// nor touches any flag but its own.
        /// </summary>
        public System.DateTime Modify
        {
            set
            {
                this._Modify = value;
                this._Modify_Status = true;
            }
            get
            {
                return this._Modify;
            }
        }

        public bool Modify_View_Status
        {
            set
            {
                this._Modify_Status = value;
            }
            get
            {
                return this._Modify_Status;
            }
        }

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

        /// <summary>
        /// openid follows the same spelling in its field, flag and view property, so all three
        /// names stay lower-case at the start.
        /// </summary>
        public string openid
        {
            set
            {
                this._openid = value;
                this._openid_Status = true;
            }
            get
            {
                return this._openid;
            }
        }

        public bool openid_View_Status
        {
            set
            {
                this._openid_Status = value;
            }
            get
            {
                return this._openid_Status;
            }
        }

        public string Password
        {
            set
            {
                this._Password = value;
                this._Password_Status = true;
            }
            get
            {
                return this._Password;
            }
        }

        public bool Password_View_Status
        {
            set
            {
                this._Password_Status = value;
            }
            get
            {
                return this._Password_Status;
            }
        }

        public string Phone
        {
            set
            {
                this._Phone = value;
                this._Phone_Status = true;
            }
            get
            {
                return this._Phone;
            }
        }

        public bool Phone_View_Status
        {
            set
            {
                this._Phone_Status = value;
            }
            get
            {
                return this._Phone_Status;
            }
        }

        public string PicUrl
        {
            set
            {
                this._PicUrl = value;
                this._PicUrl_Status = true;
            }
            get
            {
                return this._PicUrl;
            }
        }

        public bool PicUrl_View_Status
        {
            set
            {
                this._PicUrl_Status = value;
            }
            get
            {
                return this._PicUrl_Status;
            }
        }

        public string PostCode
        {
            set
            {
                this._PostCode = value;
                this._PostCode_Status = true;
            }
            get
            {
                return this._PostCode;
            }
        }

        public bool PostCode_View_Status
        {
            set
            {
                this._PostCode_Status = value;
            }
            get
            {
                return this._PostCode_Status;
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

        public int ReadCount
        {
            set
            {
                this._ReadCount = value;
                this._ReadCount_Status = true;
            }
            get
            {
                return this._ReadCount;
            }
        }

        public bool ReadCount_View_Status
        {
            set
            {
                this._ReadCount_Status = value;
            }
            get
            {
                return this._ReadCount_Status;
            }
        }

        public System.DateTime Regdate
        {
            set
            {
                this._Regdate = value;
                this._Regdate_Status = true;
            }
            get
            {
                return this._Regdate;
            }
        }

        public bool Regdate_View_Status
        {
            set
            {
                this._Regdate_Status = value;
            }
            get
            {
                return this._Regdate_Status;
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

        public string SessionID
        {
            set
            {
                this._SessionID = value;
                this._SessionID_Status = true;
            }
            get
            {
                return this._SessionID;
            }
        }

        public bool SessionID_View_Status
        {
            set
            {
                this._SessionID_Status = value;
            }
            get
            {
                return this._SessionID_Status;
            }
        }

        public string ShareInfo
        {
            set
            {
                this._ShareInfo = value;
                this._ShareInfo_Status = true;
            }
            get
            {
                return this._ShareInfo;
            }
        }

        public bool ShareInfo_View_Status
        {
            set
            {
                this._ShareInfo_Status = value;
            }
            get
            {
                return this._ShareInfo_Status;
            }
        }

        /// <summary>
        /// Status is the property whose flag field ends up named _Status_Status, and its view
        /// property is Status_View_Status; both are separate from the value field _Status.
        /// </summary>
        public int Status
        {
            set
            {
                this._Status = value;
                this._Status_Status = true;
            }
            get
            {
                return this._Status;
            }
        }

        public bool Status_View_Status
        {
            set
            {
                this._Status_Status = value;
            }
            get
            {
                return this._Status_Status;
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

        /// <summary>
        /// TuiguangUserID is an int with default 0, and nothing here validates it against ID or any
        /// other field.
        /// </summary>
        public int TuiguangUserID
        {
            set
            {
                this._TuiguangUserID = value;
                this._TuiguangUserID_Status = true;
            }
            get
            {
                return this._TuiguangUserID;
            }
        }

        public bool TuiguangUserID_View_Status
        {
            set
            {
                this._TuiguangUserID_Status = value;
            }
            get
            {
                return this._TuiguangUserID_Status;
            }
        }

        public System.DateTime UpdateDate
        {
            set
            {
                this._UpdateDate = value;
                this._UpdateDate_Status = true;
            }
            get
            {
                return this._UpdateDate;
            }
        }

        public bool UpdateDate_View_Status
        {
            set
            {
                this._UpdateDate_Status = value;
            }
            get
            {
                return this._UpdateDate_Status;
            }
        }

        public int UserFocus
        {
            set
            {
                this._UserFocus = value;
                this._UserFocus_Status = true;
            }
            get
            {
                return this._UserFocus;
            }
        }

        public bool UserFocus_View_Status
        {
            set
            {
                this._UserFocus_Status = value;
            }
            get
            {
                return this._UserFocus_Status;
            }
        }

        public int UserIdentityID
        {
            set
            {
                this._UserIdentityID = value;
                this._UserIdentityID_Status = true;
            }
            get
            {
                return this._UserIdentityID;
            }
        }

        public bool UserIdentityID_View_Status
        {
            set
            {
                this._UserIdentityID_Status = value;
            }
            get
            {
                return this._UserIdentityID_Status;
            }
        }

        public string UserName
        {
            set
            {
                this._UserName = value;
                this._UserName_Status = true;
            }
            get
            {
                return this._UserName;
            }
        }

        public bool UserName_View_Status
        {
            set
            {
                this._UserName_Status = value;
            }
            get
            {
                return this._UserName_Status;
            }
        }

        /// <summary>
        /// UsersLevelBeginDate and UsersLevelID are stored and flagged separately, so one can
        /// report assigned while the other still reports unassigned.
        /// </summary>
        public System.DateTime UsersLevelBeginDate
        {
            set
            {
                this._UsersLevelBeginDate = value;
                this._UsersLevelBeginDate_Status = true;
            }
            get
            {
                return this._UsersLevelBeginDate;
            }
        }

        public bool UsersLevelBeginDate_View_Status
        {
            set
            {
                this._UsersLevelBeginDate_Status = value;
            }
            get
            {
                return this._UsersLevelBeginDate_Status;
            }
        }

        public int UsersLevelID
        {
            set
            {
                this._UsersLevelID = value;
                this._UsersLevelID_Status = true;
            }
            get
            {
                return this._UsersLevelID;
            }
        }

        public bool UsersLevelID_View_Status
        {
            set
            {
                this._UsersLevelID_Status = value;
            }
            get
            {
                return this._UsersLevelID_Status;
            }
        }

        public int UserTypeID
        {
            set
            {
                this._UserTypeID = value;
                this._UserTypeID_Status = true;
            }
            get
            {
                return this._UserTypeID;
            }
        }

        public bool UserTypeID_View_Status
        {
            set
            {
                this._UserTypeID_Status = value;
            }
            get
            {
                return this._UserTypeID_Status;
            }
        }

        /// <summary>
        /// 游客（未登录，ID 为 0）
        /// </summary>
        public bool IsGuest
        {
            // IsGuest depends only on the value of _ID, not on its flag. A new instance, one with
            // ID set to 0 and one with ID set to -3 all give true, while ID = 15 gives false.
            // Clearing ID_View_Status does not change the result.
            get
            {
                return this._ID <= 0;
            }
        }

        /// <summary>
        /// IsGuest has no flag field. The setter discards whatever is assigned and the getter
        /// returns false in every case, so IsGuest never reports itself as assigned.
        /// </summary>
        public bool IsGuest_View_Status
        {
            set
            {
            }
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 角色（RoleID）
        /// </summary>
        public enum RoleType { 高级管理员 = 9 }

        /// <summary>
        /// These three counters have no companion flag fields, so they stay outside the
        /// assigned-or-unassigned tracking the columns above use. All start at 0.
        /// </summary>
        private int _DownLoadCount = 0;
        private int _DownLoadCount_Day = 0;
        private int _DownLoadCount_Total = 0;

        /// <summary>
        /// 用户级别每天免费下载数（UsersView）
        /// </summary>
        public int DownLoadCount
        {
            // Unlike the column setters above, this one only stores the value; nothing records
            // that it was assigned.
            set
            {
                this._DownLoadCount = value;
            }
            get
            {
                return this._DownLoadCount;
            }
        }

        /// <summary>
        /// The setter body is empty and the getter always returns false, so
        /// DownLoadCount_View_Status = true has no effect and a reader of flags always sees this
        /// counter as never assigned.
        /// </summary>
        public bool DownLoadCount_View_Status
        {
            set
            {
            }
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 今天的下载数（UsersView）
        /// </summary>
        public int DownLoadCount_Day
        {
            // Any int is stored, negatives included, and no check ties this counter to
            // DownLoadCount or DownLoadCount_Total.
            set
            {
                this._DownLoadCount_Day = value;
            }
            get
            {
                return this._DownLoadCount_Day;
            }
        }

        /// <summary>
        /// As with DownLoadCount_View_Status, the assignment is discarded, so there is no way to
        /// mark this counter as assigned.
        /// </summary>
        public bool DownLoadCount_Day_View_Status
        {
            set
            {
            }
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 全部下载数（UsersView）
        /// </summary>
        public int DownLoadCount_Total
        {
            // This counter is stored independently of the other two, so a caller that changes one
            // must update the others itself if they are meant to agree.
            set
            {
                this._DownLoadCount_Total = value;
            }
            get
            {
                return this._DownLoadCount_Total;
            }
        }

        /// <summary>
        /// Returns false in every case. Among the flag-style properties on this class, this one,
        /// the two before it and IsGuest_View_Status are the only four whose value cannot be
        /// changed.
        /// </summary>
        public bool DownLoadCount_Total_View_Status
        {
            set
            {
            }
            get
            {
                return false;
            }
        }
    }

}
