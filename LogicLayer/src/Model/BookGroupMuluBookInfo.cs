/*
 * Holds one row of the BookGroupMuluBook table as a serializable plain object, pairing each column
 * value with a boolean status flag. Each value setter stores the value and raises that column's
 * flag, so the flags record which columns were assigned after construction. The matching
 * *_View_Status properties read or overwrite a flag directly and never touch the value. TableName
 * and PrimaryKey return fixed strings naming the table and its key column. Nothing validates input
 * or links one column to another, so any int, double, string or DateTime is kept exactly as given.
 */
using System;
namespace LogicLayer.Model
{
    /// <summary>
    /// BookGroupMuluBookInfo:图书组目录对象
    /// </summary>	
    [Serializable]
    public class BookGroupMuluBookInfo
    {
        #region TableStruct		
        /// <summary>
        /// Backing fields for the column values; until a setter runs they hold the type defaults: 0
        /// for the int fields, 0.0 for _Cost, null for the strings and DateTime.MinValue for
        /// _CreateTime.
        /// </summary>
        private int _ID;
        private string _Name;
        private double _Cost;
        private int _UserID;
        private int _MuluID;
        private int _Flag;
        private int _DocID;
        private DateTime _CreateTime;
        /// <summary>
        /// One flag per column, all false after construction; because the class is marked
        /// Serializable and runtime serialization covers private fields, a serialized copy carries
        /// these flags alongside the values.
        /// </summary>
        private bool _ID_Status;
        private bool _Name_Status;
        private bool _CreateTime_Status;
        private bool _Cost_Status;
        private bool _UserID_Status;
        private bool _MuluID_Status;
        private bool _DocID_Status;
        private bool _Flag_Status;
        private string _Tag;
        private bool _Tag_Status;
        private string _Description;
        private bool _Description_Status;
        private int _Sequence;
        private bool _Sequence_Status;
        private int _ReadCount;
        private bool _ReadCount_Status;
        #endregion TableStruct

        #region Public
        /// <summary>
        /// 表名(只读)
        /// </summary>
        public string TableName
        {
            // Returns a constant that does not depend on instance state, so it reads the same on
            // every object and can be used before any column is set.
            get
            {
                return "BookGroupMuluBook";
            }
        }
        /// <summary>
        /// 主键(只读)
        /// </summary>
        public string PrimaryKey
        {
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
                // The flag is raised on every assignment, even when the new value equals the old
                // one or is the default, so setting ID to 0 still counts as assigned.
                _ID_Status = true;
            }
            get
            {
                return _ID;
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            set
            {
                _Name = value;
                // Assigning null also raises the flag, so a true Name status does not mean Name is
                // non-null.
                _Name_Status = true;
            }
            get
            {
                return _Name;
            }
        }
        /// <summary>
        /// 费用
        /// </summary>
        public double Cost
        {
            set
            {
                _Cost = value;
                _Cost_Status = true;
            }
            get
            {
                return _Cost;
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set
            {
                // Until assigned, CreateTime reads as DateTime.MinValue with its flag false; the
                // setter keeps whatever Kind and precision the caller passes.
                _CreateTime = value;
                _CreateTime_Status = true;
            }
            get
            {
                return _CreateTime;
            }
        }
        /// <summary>
        /// 创建用户
        /// </summary>
        public int UserID
        {
            set
            {
                _UserID = value;
                _UserID_Status = true;
            }
            get
            {
                return _UserID;
            }
        }
        /// <summary>
        /// 书架ID
        /// </summary>
        public int MuluID
        {
            set
            {
                _MuluID = value;
                _MuluID_Status = true;
            }
            get
            {
                return _MuluID;
            }
        }
        /// <summary>
        /// DocID
        /// </summary>
        public int DocID
        {
            set
            {
                _DocID = value;
                _DocID_Status = true;
            }
            get
            {
                return _DocID;
            }
        }
        /// <summary>
        /// 标志位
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
        /// Writes the flag alone: setting it false makes an assigned ID look unassigned but leaves
        /// _ID as is, and setting it true marks the current value, possibly the default 0, as
        /// assigned.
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
        public bool Cost_View_Status
        {
            set { _Cost_Status = value; }
            get { return _Cost_Status; }
        }
        public bool UserID_View_Status
        {
            set { _UserID_Status = value; }
            get { return _UserID_Status; }
        }
        public bool CreateTime_View_Status
        {
            set { _CreateTime_Status = value; }
            get { return _CreateTime_Status; }
        }
        public bool MuluID_View_Status
        {
            set { _MuluID_Status = value; }
            get { return _MuluID_Status; }
        }
        public bool DocID_View_Status
        {
            set { _DocID_Status = value; }
            get { return _DocID_Status; }
        }
        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }
        /// <summary>
        /// Tag
        /// </summary>
        public string Tag
        {
            set
            {
                _Tag = value;
                _Tag_Status = true;
            }
            get
            {
                return _Tag;
            }
        }
        public bool Tag_View_Status
        {
            set { _Tag_Status = value; }
            get { return _Tag_Status; }
        }
        /// <summary>
        /// 摘要
        /// </summary>
        public string Description
        {
            set
            {
                _Description = value;
                _Description_Status = true;
            }
            get
            {
                return _Description;
            }
        }
        public bool Description_View_Status
        {
            set { _Description_Status = value; }
            get { return _Description_Status; }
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
        /// 读取次数:只阅读到此结束;超过次数，则进入下一章.
        /// </summary>
        public int ReadCount
        {
            // Stored as given, zero or negative included; nothing in this class counts reads or
            // compares anything against this value.
            set
            {
                _ReadCount = value;
                _ReadCount_Status = true;
            }
            get
            {
                return _ReadCount;
            }
        }
        public bool ReadCount_View_Status
        {
            set { _ReadCount_Status = value; }
            get { return _ReadCount_Status; }
        }
        /// <summary>
        /// The empty constructor leaves every flag false, so a new instance reports no columns
        /// assigned until setters or the *_View_Status properties change that.
        /// </summary>
        public BookGroupMuluBookInfo()
        { }
        #endregion Public
    }
}
