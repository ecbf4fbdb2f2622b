/*
 * Holds one row of the UserType table as a serializable plain object in which every column value
 * has a paired boolean status flag. Assigning a value through its property stores it and raises
 * the flag; the *_View_Status properties read or overwrite that flag on its own, leaving the value
 * unchanged. TableName and PrimaryKey are constant strings for the table and its key column. The
 * columns are independent of one another: no setter checks ranges, keeps related fields in step,
 * or derives one value from another. A new instance therefore starts with default values and every
 * flag false, and only the caller's assignments change that.
 */
using System;
namespace LogicLayer.Model
{
    /// <summary>
    /// UserTypeInfo:用户类型表对象
    /// </summary>
    [Serializable]
    public class UserTypeInfo
    {
        #region TableStruct
        /// <summary>
        /// Column values default to 0, 0.0 or null until assigned; a read of an unassigned column
        /// returns that default, and only its flag shows whether the value was ever set.
        /// </summary>
        private int _ID;
        private string _Name;
        private string _Url;
        private int _Flag;
        private int _Level;
        private int _ParentID;
        private int _Type;
        /// <summary>
        /// Status flags are declared in a different order from their values, which is harmless
        /// because each property names its own flag; runtime serialization includes them along with
        /// the values.
        /// </summary>
        private bool _ID_Status;
        private bool _Name_Status;
        private bool _Url_Status;
        private bool _Flag_Status;
        private bool _Level_Status;
        private bool _Type_Status;
        private bool _ParentID_Status;
        private double _ScorePrice;
        private bool _ScorePrice_Status;
        private string _VirtualRoot;
        private bool _VirtualRoot_Status;
        private string _FileRoot;
        private bool _FileRoot_Status;
        private string _MD5;
        private bool _MD5_Status;
        private int _RepeatID;
        private bool _RepeatID_Status;
        private int _BookShareFolderID;
        private bool _BookShareFolderID_Status;
        private double _CostRead;
        private bool _CostRead_Status;
        private int _OpenType;
        private bool _OpenType_Status;
        private int _Sequence;
        private bool _Sequence_Status;
        private int _FromType;
        private bool _FromType_Status;
        private int _UserCount;
        private bool _UserCount_Status;
        private string _UserList;
        private bool _UserList_Status;
        #endregion TableStruct

        #region Public
        /// <summary>
        /// 表名(只读)
        /// </summary>
        public string TableName
        {
            // A constant that never depends on instance state, so it is identical on every object
            // and usable before any column is set.
            get
            {
                return "UserType";
            }
        }
        /// <summary>
        /// 主键(只读)
        /// </summary>
        public string PrimaryKey
        {
            // Always returns the same key column name; changing which property holds the key would
            // not change this string.
            get
            {
                return "ID";
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set
            {
                _ID = value;
                // The flag goes true on every assignment, including a repeat of the current value
                // or 0, so a true status does not mean the ID is non-zero.
                _ID_Status = true;
            }
            get
            {
                return _ID;
            }
        }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name
        {
            set
            {
                _Name = value;
                // A null Name still raises the flag, so callers checking the flag cannot assume a
                // non-null string.
                _Name_Status = true;
            }
            get
            {
                return _Name;
            }
        }
        /// <summary>
        /// URL
        /// </summary>
        public string Url
        {
            set
            {
                // Any string is accepted without format checks; empty and null both count as
                // assigned.
                _Url = value;
                _Url_Status = true;
            }
            get
            {
                return _Url;
            }
        }
        /// <summary>
        /// 类型
        /// </summary>
        public int Flag
        {
            set
            {
                _Flag = value;
                _Flag_Status = true;
            }
            get
            {
                return _Flag;
            }
        }
        /// <summary>
        /// 级别
        /// </summary>
        public int Level
        {
            set
            {
                _Level = value;
                _Level_Status = true;
            }
            get
            {
                return _Level;
            }
        }
        /// <summary>
        /// 构建类型:0:用于用户类型;1:用于图书类型
        /// </summary>
        public int Type
        {
            // Not limited to the two values the summary describes; any int, such as 2 or -1, is
            // stored and flagged.
            set
            {
                _Type = value;
                _Type_Status = true;
            }
            get
            {
                return _Type;
            }
        }
        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID
        {
            // There is no check against ID, so a row may name itself or a missing row as its
            // parent; 0 is both the default and a value that can be assigned.
            set
            {
                _ParentID = value;
                _ParentID_Status = true;
            }
            get
            {
                return _ParentID;
            }
        }
        /// <summary>
        /// Writes only the flag: false hides an assigned ID from flag checks without clearing _ID,
        /// and true marks the current value, even the default 0, as assigned.
        /// </summary>
        public bool ID_View_Status
        {
            set { _ID_Status = value; }
            get { return _ID_Status; }
        }
        public bool Name_View_Status
        {
            set { _Name_Status = value; }
            get { return _Name_Status; }
        }
        public bool Url_View_Status
        {
            set { _Url_Status = value; }
            get { return _Url_Status; }
        }
        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }
        public bool Level_View_Status
        {
            set { _Level_Status = value; }
            get { return _Level_Status; }
        }
        public bool Type_View_Status
        {
            set { _Type_Status = value; }
            get { return _Type_Status; }
        }
        public bool ParentID_View_Status
        {
            set { _ParentID_Status = value; }
            get { return _ParentID_Status; }
        }
        /// <summary>
        /// 积分定价
        /// </summary>
        public double ScorePrice
        {
            // Stored as a double with no rounding or sign check, so fractional and negative prices
            // pass through unchanged.
            set
            {
                _ScorePrice = value;
                _ScorePrice_Status = true;
            }
            get
            {
                return _ScorePrice;
            }
        }
        public bool ScorePrice_View_Status
        {
            set { _ScorePrice_Status = value; }
            get { return _ScorePrice_Status; }
        }
        /// <summary>
        /// 虚拟根
        /// </summary>
        public string VirtualRoot
        {
            set
            {
                _VirtualRoot = value;
                _VirtualRoot_Status = true;
            }
            get
            {
                return _VirtualRoot;
            }
        }
        public bool VirtualRoot_View_Status
        {
            set { _VirtualRoot_Status = value; }
            get { return _VirtualRoot_Status; }
        }
        /// <summary>
        /// 文件夹
        /// </summary>
        public string FileRoot
        {
            set
            {
                _FileRoot = value;
                _FileRoot_Status = true;
            }
            get
            {
                return _FileRoot;
            }
        }
        public bool FileRoot_View_Status
        {
            set { _FileRoot_Status = value; }
            get { return _FileRoot_Status; }
        }
        /// <summary>
        /// MD5种子
        /// </summary>
        public string MD5
        {
            set
            {
                // Any string is accepted as is; this class neither computes nor checks a hash.
                _MD5 = value;
                _MD5_Status = true;
            }
            get
            {
                return _MD5;
            }
        }
        public bool MD5_View_Status
        {
            set { _MD5_Status = value; }
            get { return _MD5_Status; }
        }
        /// <summary>
        /// 重复ID
        /// </summary>
        public int RepeatID
        {
            set
            {
                // Stored without comparing it to ID or to any other row; 0 is the default as well
                // as an assignable value.
                _RepeatID = value;
                _RepeatID_Status = true;
            }
            get
            {
                return _RepeatID;
            }
        }
        public bool RepeatID_View_Status
        {
            set { _RepeatID_Status = value; }
            get { return _RepeatID_Status; }
        }
        /// <summary>
        /// 书架ID
        /// </summary>
        public int BookShareFolderID
        {
            set
            {
                _BookShareFolderID = value;
                _BookShareFolderID_Status = true;
            }
            get
            {
                return _BookShareFolderID;
            }
        }
        public bool BookShareFolderID_View_Status
        {
            set { _BookShareFolderID_Status = value; }
            get { return _BookShareFolderID_Status; }
        }
        /// <summary>
        /// Works like the other columns: setting stores the double and raises _CostRead_Status, and
        /// an unset CostRead reads 0.0 with its flag false.
        /// </summary>
        public double CostRead
        {
            set
            {
                _CostRead = value;
                _CostRead_Status = true;
            }
            get
            {
                return _CostRead;
            }
        }
        public bool CostRead_View_Status
        {
            set { _CostRead_Status = value; }
            get { return _CostRead_Status; }
        }
        /// <summary>
        /// 计费类型
        /// </summary>
        public int OpenType
        {
            set
            {
                // Any int is stored; no set of allowed values is enforced here.
                _OpenType = value;
                _OpenType_Status = true;
            }
            get
            {
                return _OpenType;
            }
        }
        public bool OpenType_View_Status
        {
            set { _OpenType_Status = value; }
            get { return _OpenType_Status; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sequence
        {
            set
            {
                _Sequence = value;
                _Sequence_Status = true;
            }
            get
            {
                return _Sequence;
            }
        }
        public bool Sequence_View_Status
        {
            set { _Sequence_Status = value; }
            get { return _Sequence_Status; }
        }
        /// <summary>
        /// 来源类型
        /// </summary>
        public int FromType
        {
            set
            {
                _FromType = value;
                _FromType_Status = true;
            }
            get
            {
                return _FromType;
            }
        }
        public bool FromType_View_Status
        {
            set { _FromType_Status = value; }
            get { return _FromType_Status; }
        }
        /// <summary>
        /// 用户数
        /// </summary>
        public int UserCount
        {
            set
            {
                // Kept apart from UserList: setting one never updates the other, so the count and
                // the list can disagree unless the caller sets both.
                _UserCount = value;
                _UserCount_Status = true;
            }
            get
            {
                return _UserCount;
            }
        }
        public bool UserCount_View_Status
        {
            set { _UserCount_Status = value; }
            get { return _UserCount_Status; }
        }
        public string UserList
        {
            // An unparsed string; nothing here splits it into entries or counts them.
            set
            {
                _UserList = value;
                _UserList_Status = true;
            }
            get
            {
                return _UserList;
            }
        }
        public bool UserList_View_Status
        {
            set { _UserList_Status = value; }
            get { return _UserList_Status; }
        }
        /// <summary>
        /// The empty constructor sets nothing, so every flag starts false and every value is its
        /// default until assigned.
        /// </summary>
        public UserTypeInfo()
        { }
        #endregion Public
    }
}
