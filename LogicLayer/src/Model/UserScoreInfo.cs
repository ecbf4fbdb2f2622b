/*
 * Represents one row of the UserScore table: id, bank card and bank name strings, creation time,
 * Flag, a related id, a double Score, two transaction strings, a Type, a user id and a user name.
 * Each value has a private status flag that starts false and is set to true by its setter, and the
 * matching _View_Status property reads or overwrites that flag without changing the value. Three
 * nested enums name Type values: RecordType with a literal number, ScoreType and UserScoreType
 * with numbers taken from Common.Enum.UserScoreType. TableName and PrimaryKey return fixed
 * strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class UserScoreInfo
    {
        /// <summary>
        /// 积分记录类型（Type）
        /// </summary>
        public enum RecordType { 登陆 = 11 }

        /// <summary>
        /// 全文阅读的积分记录类型（Type）：读者付出、作者获得
        /// </summary>
        public enum ScoreType
        {
            /// <summary>
            /// Takes its number from Common.Enum.UserScoreType.BookFullRead_CostScore, so
            /// converting a Type between that enum and this one through int keeps the same number.
            /// </summary>
            BookReadTotalType = Common.Enum.UserScoreType.BookFullRead_CostScore,
            /// <summary>
            /// Likewise mirrors BookFullRead_GetScore, the other side of the same full-read
            /// exchange according to the summary.
            /// </summary>
            BookGainReadTotalType = Common.Enum.UserScoreType.BookFullRead_GetScore
        }

        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// BankCard and BankName are plain strings with no format check; each is null until its
        /// setter runs.
        /// </summary>
        private string _BankCard;
        private bool _BankCard_Status = false;
        private string _BankName;
        private bool _BankName_Status = false;
        /// <summary>
        /// DateTime defaults to DateTime.MinValue rather than null; _CreateTime_Status tells an
        /// unset time apart.
        /// </summary>
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _RelID = 0;
        private bool _RelID_Status = false;
        /// <summary>
        /// A double, so fractional scores fit but add with binary rounding: 0.1 + 0.2 gives
        /// 0.30000000000000004, so exact equality tests on totals can fail.
        /// </summary>
        private double _Score = 0;
        private bool _Score_Status = false;
        /// <summary>
        /// trade_no and transaction_id are kept as strings and stay null until assigned; no format
        /// is checked here.
        /// </summary>
        private string _trade_no;
        private bool _trade_no_Status = false;
        private string _transaction_id;
        private bool _transaction_id_Status = false;
        /// <summary>
        /// Type is a raw int; LogType in SiteTypes lists 1, 3, 10 and 11 for UserScore.Type, and
        /// RecordType's 登陆 is 11, the same number as LogType.Login, but the setter accepts any int.
        /// </summary>
        private int _Type = 0;
        private bool _Type_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        private string _UserName;
        private bool _UserName_Status = false;

        public string TableName
        {
            get
            {
                return "UserScore";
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

        public string BankCard
        {
            set
            {
                this._BankCard = value;
                this._BankCard_Status = true;
            }
            get
            {
                return this._BankCard;
            }
        }

        public bool BankCard_View_Status
        {
            set
            {
                this._BankCard_Status = value;
            }
            get
            {
                return this._BankCard_Status;
            }
        }

        public string BankName
        {
            set
            {
                this._BankName = value;
                this._BankName_Status = true;
            }
            get
            {
                return this._BankName;
            }
        }

        public bool BankName_View_Status
        {
            set
            {
                this._BankName_Status = value;
            }
            get
            {
                return this._BankName_Status;
            }
        }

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

        public int RelID
        {
            set
            {
                this._RelID = value;
                // RelID = 0 still sets its flag, so the flag alone tells whether a related id was
                // given.
                this._RelID_Status = true;
            }
            get
            {
                return this._RelID;
            }
        }

        public bool RelID_View_Status
        {
            set
            {
                this._RelID_Status = value;
            }
            get
            {
                return this._RelID_Status;
            }
        }

        public double Score
        {
            set
            {
                this._Score = value;
                // Runs for Score = 0 too, so a zero-point record is marked as set, distinct from a
                // Score never assigned.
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

        public string trade_no
        {
            set
            {
                this._trade_no = value;
                this._trade_no_Status = true;
            }
            get
            {
                return this._trade_no;
            }
        }

        public bool trade_no_View_Status
        {
            set
            {
                this._trade_no_Status = value;
            }
            get
            {
                return this._trade_no_Status;
            }
        }

        public string transaction_id
        {
            set
            {
                this._transaction_id = value;
                this._transaction_id_Status = true;
            }
            get
            {
                return this._transaction_id;
            }
        }

        public bool transaction_id_View_Status
        {
            set
            {
                // Setting false clears only the flag; transaction_id still returns the stored
                // string.
                this._transaction_id_Status = value;
            }
            get
            {
                return this._transaction_id_Status;
            }
        }

        public int Type
        {
            set
            {
                this._Type = value;
                this._Type_Status = true;
            }
            get
            {
                return this._Type;
            }
        }

        public bool Type_View_Status
        {
            set
            {
                this._Type_Status = value;
            }
            get
            {
                return this._Type_Status;
            }
        }

        public int UserID
        {
            set
            {
                this._UserID = value;
                this._UserID_Status = true;
            }
            get
            {
                return this._UserID;
            }
        }

        public bool UserID_View_Status
        {
            set
            {
                this._UserID_Status = value;
            }
            get
            {
                return this._UserID_Status;
            }
        }

        public string UserName
        {
            set
            {
                this._UserName = value;
                // UserName is a separate string, so nothing here keeps it in step with UserID.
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
        /// 积分类型（Type 的取值）
        /// </summary>
        public enum UserScoreType
        {
            /// <summary>
            /// Mirrors Common.Enum.UserScoreType.Reg, so (int)UserScoreInfo.UserScoreType.Reg
            /// equals that value.
            /// </summary>
            Reg = Common.Enum.UserScoreType.Reg,
            /// <summary>
            /// Takes Common.Enum.UserScoreType.Login's number; whether that equals RecordType's 11
            /// depends on that enum, not on this class.
            /// </summary>
            Login = Common.Enum.UserScoreType.Login,
        }
    }

}
