/*
 * Holds one row of the Book table as typed values, each paired with a private flag that records
 * whether the value was assigned. Every setter stores its value and turns that flag on. The
 * matching X_View_Status property reads or overwrites the same flag, so a caller can tell a field
 * left at its default from one set to that default. The nested enums name some numbers stored in
 * Flag, OpenType, DownLoadType and Status, but those properties stay plain int and nothing checks
 * them against the enums. StatusFlag maps both of its names to 1.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Marked serializable, so formatters that copy private fields carry each _Status flag with its
    /// value, and a copy keeps the same record of which fields were assigned. There is no
    /// constructor, so each new instance starts with every flag false.
    /// </summary>
    [Serializable]
    public class FlexPaperInfo
    {
        /// <summary>
        /// 状态（Flag）：0 正常，1 删除
        /// </summary>
        public enum FlagType { COMMON_STATE_NORMAL = Common.Enum.BookFlag.BookFlag_Pass, COMMON_STATE_DELETED = Common.Enum.BookFlag.BookFlag_Delete }

        /// <summary>
        /// 公开方式（OpenType）：1 只对选定的用户（UserList）公开
        /// </summary>
        public enum OpenTypeFlag { SELECT_USER = 1 }

        /// <summary>
        /// 下载方式（DownLoadType）：1 不允许下载
        /// </summary>
        public enum DownLoadTypeFlag { IS_NOT_DOWN = 1 }

        /// <summary>
        /// 转换状态（Status）：1 已转好可阅读（压缩包为已解压）
        /// </summary>
        public enum StatusFlag { RUNREADY = 1, ZIPED = 1 }

        /// <summary>
        /// Each value field is followed by its own _Status flag. The explicit = 0 and = false
        /// initializers match the defaults C# gives anyway, and strings start as null. A flag turns
        /// true only through its property setter or its View_Status setter.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Attachment;
        private bool _Attachment_Status = false;
        private string _AttachmentPath;
        private bool _AttachmentPath_Status = false;
        private int _BDID = 0;
        private bool _BDID_Status = false;
        /// <summary>
        /// BookScore, Cost, CostRead and ScorePrice are the only double fields. Every other number
        /// in this class is an int, so fractional values are kept only in these four.
        /// </summary>
        private double _BookScore = 0;
        private bool _BookScore_Status = false;
        private int _BookShareFolderID = 0;
        private bool _BookShareFolderID_Status = false;
        private string _CategoryTitle;
        private bool _CategoryTitle_Status = false;
        private int _CID = 0;
        private bool _CID_Status = false;
        private double _Cost = 0;
        private bool _Cost_Status = false;
        private double _CostRead = 0;
        private bool _CostRead_Status = false;
        private int _CPID = 0;
        private bool _CPID_Status = false;
        private int _CPID1 = 0;
        private bool _CPID1_Status = false;
        private int _CPID2 = 0;
        private bool _CPID2_Status = false;
        private int _CPID3 = 0;
        private bool _CPID3_Status = false;
        private int _CPID4 = 0;
        private bool _CPID4_Status = false;
        /// <summary>
        /// _CreateDate has no initializer, so an instance that never sets it returns
        /// DateTime.MinValue with _CreateDate_Status false.
        /// </summary>
        private System.DateTime _CreateDate;
        private bool _CreateDate_Status = false;
        private string _Description;
        private bool _Description_Status = false;
        private string _designtools;
        private bool _designtools_Status = false;
        private int _DownLoadType = 0;
        private bool _DownLoadType_Status = false;
        private int _DownScoreType = 0;
        private bool _DownScoreType_Status = false;
        private int _dpi = 0;
        private bool _dpi_Status = false;
        private int _ECID1 = 0;
        private bool _ECID1_Status = false;
        private int _ECID2 = 0;
        private bool _ECID2_Status = false;
        private int _ECID3 = 0;
        private bool _ECID3_Status = false;
        private int _ECID4 = 0;
        private bool _ECID4_Status = false;
        private int _FavoritesID = 0;
        private bool _FavoritesID_Status = false;
        private int _FileCount = 0;
        private bool _FileCount_Status = false;
        private string _FileName;
        private bool _FileName_Status = false;
        private string _FileNo;
        private bool _FileNo_Status = false;
        private string _FilePath;
        private bool _FilePath_Status = false;
        private string _FileRoot;
        private bool _FileRoot_Status = false;
        /// <summary>
        /// FileSize is an int, so it holds at most int.MaxValue (2,147,483,647). A larger length
        /// cannot be passed to this setter without first being narrowed.
        /// </summary>
        private int _FileSize = 0;
        private bool _FileSize_Status = false;
        private int _FileType = 0;
        private bool _FileType_Status = false;
        /// <summary>
        /// _Flag is a plain int. The nested FlagType enum names two of its values, taken from
        /// Common.Enum.BookFlag, and any other int is stored just the same.
        /// </summary>
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _FreePage = 0;
        private bool _FreePage_Status = false;
        private int _Height = 0;
        private bool _Height_Status = false;
        private int _IsCompress = 0;
        private bool _IsCompress_Status = false;
        private int _IsOnline = 0;
        private bool _IsOnline_Status = false;
        private string _KeyWords;
        private bool _KeyWords_Status = false;
        private string _NodeCode;
        private bool _NodeCode_Status = false;
        /// <summary>
        /// OpenTypeFlag names only the value 1 (SELECT_USER); any other int stored here has no name
        /// in this class.
        /// </summary>
        private int _OpenType = 0;
        private bool _OpenType_Status = false;
        private int _PageCount = 0;
        private bool _PageCount_Status = false;
        private int _PageIndex = 0;
        private bool _PageIndex_Status = false;
        private int _PicCount = 0;
        private bool _PicCount_Status = false;
        private string _PictrueUrl;
        private bool _PictrueUrl_Status = false;
        private string _picview;
        private bool _picview_Status = false;
        private int _ReadCount = 0;
        private bool _ReadCount_Status = false;
        private int _RepeatID = 0;
        private bool _RepeatID_Status = false;
        private string _Rgb;
        private bool _Rgb_Status = false;
        private int _ScoreCount = 0;
        private bool _ScoreCount_Status = false;
        private double _ScorePrice = 0;
        private bool _ScorePrice_Status = false;
        private int _Seconds = 0;
        private bool _Seconds_Status = false;
        private int _ShareType = 0;
        private bool _ShareType_Status = false;
        /// <summary>
        /// The flag for Status is named _Status_Status, following the same field-plus-_Status rule
        /// as every other pair here.
        /// </summary>
        private int _Status = 0;
        private bool _Status_Status = false;
        private string _TempFileName;
        private bool _TempFileName_Status = false;
        private string _Title;
        private bool _Title_Status = false;
        private int _UserID = 0;
        private bool _UserID_Status = false;
        /// <summary>
        /// _UserList is a single string; the class does not split, parse or check its contents.
        /// </summary>
        private string _UserList;
        private bool _UserList_Status = false;
        private string _VirtualRoot;
        private bool _VirtualRoot_Status = false;
        private int _Width = 0;
        private bool _Width_Status = false;

        /// <summary>
        /// Always returns "Book", a name not built from the class name. It has no setter and no
        /// flag, so every instance gives the same value.
        /// </summary>
        public string TableName
        {
            get
            {
                return "Book";
            }
        }

        /// <summary>
        /// The string "ID" matches the name of the ID property below, so a lookup of that property
        /// by this name finds it.
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        /// <summary>
        /// The setter marks ID as assigned even for 0, so ID_View_Status being true does not by
        /// itself mean a nonzero key was stored.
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
        /// Shares _ID_Status with the ID setter. For example, after ID = 0 the flag goes from false
        /// to true while the value stays 0. Setting ID_View_Status = false then clears the flag and
        /// ID still reads 0. Setting it true without touching ID marks the default as assigned.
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
        /// Attachment and AttachmentPath are independent strings with separate flags; setting one
        /// leaves the other unmarked. Assigning null still marks the field.
        /// </summary>
        public string Attachment
        {
            set
            {
                this._Attachment = value;
                this._Attachment_Status = true;
            }
            get
            {
                return this._Attachment;
            }
        }

        public bool Attachment_View_Status
        {
            set
            {
                this._Attachment_Status = value;
            }
            get
            {
                return this._Attachment_Status;
            }
        }

        public string AttachmentPath
        {
            set
            {
                this._AttachmentPath = value;
                this._AttachmentPath_Status = true;
            }
            get
            {
                return this._AttachmentPath;
            }
        }

        public bool AttachmentPath_View_Status
        {
            set
            {
                this._AttachmentPath_Status = value;
            }
            get
            {
                return this._AttachmentPath_Status;
            }
        }

        /// <summary>
        /// The int is stored unchanged with no range check, and _BDID_Status turns on.
        /// </summary>
        public int BDID
        {
            set
            {
                this._BDID = value;
                this._BDID_Status = true;
            }
            get
            {
                return this._BDID;
            }
        }

        public bool BDID_View_Status
        {
            set
            {
                this._BDID_Status = value;
            }
            get
            {
                return this._BDID_Status;
            }
        }

        /// <summary>
        /// The setter stores any double without a check, including negatives, NaN and infinity, and
        /// marks the field in each case.
        /// </summary>
        public double BookScore
        {
            set
            {
                this._BookScore = value;
                this._BookScore_Status = true;
            }
            get
            {
                return this._BookScore;
            }
        }

        public bool BookScore_View_Status
        {
            set
            {
                this._BookScore_Status = value;
            }
            get
            {
                return this._BookScore_Status;
            }
        }

        public int BookShareFolderID
        {
            set
            {
                this._BookShareFolderID = value;
                this._BookShareFolderID_Status = true;
            }
            get
            {
                return this._BookShareFolderID;
            }
        }

        public bool BookShareFolderID_View_Status
        {
            set
            {
                this._BookShareFolderID_Status = value;
            }
            get
            {
                return this._BookShareFolderID_Status;
            }
        }

        /// <summary>
        /// CategoryTitle is stored as given; it is not derived from CID or from any other field in
        /// this class.
        /// </summary>
        public string CategoryTitle
        {
            set
            {
                this._CategoryTitle = value;
                this._CategoryTitle_Status = true;
            }
            get
            {
                return this._CategoryTitle;
            }
        }

        public bool CategoryTitle_View_Status
        {
            set
            {
                this._CategoryTitle_Status = value;
            }
            get
            {
                return this._CategoryTitle_Status;
            }
        }

        public int CID
        {
            set
            {
                this._CID = value;
                this._CID_Status = true;
            }
            get
            {
                return this._CID;
            }
        }

        public bool CID_View_Status
        {
            set
            {
                this._CID_Status = value;
            }
            get
            {
                return this._CID_Status;
            }
        }

        /// <summary>
        /// Cost and CostRead are separate doubles with separate flags; nothing here relates one to
        /// the other or to ScorePrice.
        /// </summary>
        public double Cost
        {
            set
            {
                this._Cost = value;
                this._Cost_Status = true;
            }
            get
            {
                return this._Cost;
            }
        }

        public bool Cost_View_Status
        {
            set
            {
                this._Cost_Status = value;
            }
            get
            {
                return this._Cost_Status;
            }
        }

        public double CostRead
        {
            set
            {
                this._CostRead = value;
                this._CostRead_Status = true;
            }
            get
            {
                return this._CostRead;
            }
        }

        public bool CostRead_View_Status
        {
            set
            {
                this._CostRead_Status = value;
            }
            get
            {
                return this._CostRead_Status;
            }
        }

        /// <summary>
        /// CPID and CPID1 through CPID4 are five distinct ints. Setting CPID4, for example, marks
        /// only _CPID4_Status; the other four stay unmarked and at 0.
        /// </summary>
        public int CPID
        {
            set
            {
                this._CPID = value;
                this._CPID_Status = true;
            }
            get
            {
                return this._CPID;
            }
        }

        public bool CPID_View_Status
        {
            set
            {
                this._CPID_Status = value;
            }
            get
            {
                return this._CPID_Status;
            }
        }

        public int CPID1
        {
            set
            {
                this._CPID1 = value;
                this._CPID1_Status = true;
            }
            get
            {
                return this._CPID1;
            }
        }

        public bool CPID1_View_Status
        {
            set
            {
                this._CPID1_Status = value;
            }
            get
            {
                return this._CPID1_Status;
            }
        }

        public int CPID2
        {
            set
            {
                this._CPID2 = value;
                this._CPID2_Status = true;
            }
            get
            {
                return this._CPID2;
            }
        }

        public bool CPID2_View_Status
        {
            set
            {
                this._CPID2_Status = value;
            }
            get
            {
                return this._CPID2_Status;
            }
        }

        public int CPID3
        {
            set
            {
                this._CPID3 = value;
                this._CPID3_Status = true;
            }
            get
            {
                return this._CPID3;
            }
        }

        public bool CPID3_View_Status
        {
            set
            {
                this._CPID3_Status = value;
            }
            get
            {
                return this._CPID3_Status;
            }
        }

        public int CPID4
        {
            set
            {
                this._CPID4 = value;
                this._CPID4_Status = true;
            }
            get
            {
                return this._CPID4;
            }
        }

        public bool CPID4_View_Status
        {
            set
            {
                this._CPID4_Status = value;
            }
            get
            {
                return this._CPID4_Status;
            }
        }

        /// <summary>
        /// Assigning default(DateTime) still marks this field. To tell "never set" from "set to
        /// DateTime.MinValue", check CreateDate_View_Status rather than the value.
        /// </summary>
        public System.DateTime CreateDate
        {
            set
            {
                this._CreateDate = value;
                this._CreateDate_Status = true;
            }
            get
            {
                return this._CreateDate;
            }
        }

        public bool CreateDate_View_Status
        {
            set
            {
                this._CreateDate_Status = value;
            }
            get
            {
                return this._CreateDate_Status;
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

        /// <summary>
        /// The lower-case property name is its field name without the underscore, as with every
        /// other property here. Reflection lookups by name are case-sensitive by default, so this
        /// exact casing is needed.
        /// </summary>
        public string designtools
        {
            set
            {
                this._designtools = value;
                this._designtools_Status = true;
            }
            get
            {
                return this._designtools;
            }
        }

        public bool designtools_View_Status
        {
            set
            {
                this._designtools_Status = value;
            }
            get
            {
                return this._designtools_Status;
            }
        }

        /// <summary>
        /// Because the property is an int, compare it with (int)DownLoadTypeFlag.IS_NOT_DOWN, which
        /// is 1. No other value is named in this class.
        /// </summary>
        public int DownLoadType
        {
            set
            {
                this._DownLoadType = value;
                this._DownLoadType_Status = true;
            }
            get
            {
                return this._DownLoadType;
            }
        }

        public bool DownLoadType_View_Status
        {
            set
            {
                this._DownLoadType_Status = value;
            }
            get
            {
                return this._DownLoadType_Status;
            }
        }

        /// <summary>
        /// Unlike DownLoadType, DownScoreType has no enum here, so none of its values carry names
        /// in this class.
        /// </summary>
        public int DownScoreType
        {
            set
            {
                this._DownScoreType = value;
                this._DownScoreType_Status = true;
            }
            get
            {
                return this._DownScoreType;
            }
        }

        public bool DownScoreType_View_Status
        {
            set
            {
                this._DownScoreType_Status = value;
            }
            get
            {
                return this._DownScoreType_Status;
            }
        }

        public int dpi
        {
            set
            {
                this._dpi = value;
                this._dpi_Status = true;
            }
            get
            {
                return this._dpi;
            }
        }

        public bool dpi_View_Status
        {
            set
            {
                this._dpi_Status = value;
            }
            get
            {
                return this._dpi_Status;
            }
        }

        /// <summary>
        /// ECID1 to ECID4 follow the CPID1 to CPID4 layout: four separate ints, each with its own
        /// flag. There is no unnumbered ECID counterpart to CPID.
        /// </summary>
        public int ECID1
        {
            set
            {
                this._ECID1 = value;
                this._ECID1_Status = true;
            }
            get
            {
                return this._ECID1;
            }
        }

        public bool ECID1_View_Status
        {
            set
            {
                this._ECID1_Status = value;
            }
            get
            {
                return this._ECID1_Status;
            }
        }

        public int ECID2
        {
            set
            {
                this._ECID2 = value;
                this._ECID2_Status = true;
            }
            get
            {
                return this._ECID2;
            }
        }

        public bool ECID2_View_Status
        {
            set
            {
                this._ECID2_Status = value;
            }
            get
            {
                return this._ECID2_Status;
            }
        }

        public int ECID3
        {
            set
            {
                this._ECID3 = value;
                this._ECID3_Status = true;
            }
            get
            {
                return this._ECID3;
            }
        }

        public bool ECID3_View_Status
        {
            set
            {
                this._ECID3_Status = value;
            }
            get
            {
                return this._ECID3_Status;
            }
        }

        public int ECID4
        {
            set
            {
                this._ECID4 = value;
                this._ECID4_Status = true;
            }
            get
            {
                return this._ECID4;
            }
        }

        public bool ECID4_View_Status
        {
            set
            {
                this._ECID4_Status = value;
            }
            get
            {
                return this._ECID4_Status;
            }
        }

        public int FavoritesID
        {
            set
            {
                this._FavoritesID = value;
                this._FavoritesID_Status = true;
            }
            get
            {
                return this._FavoritesID;
            }
        }

        public bool FavoritesID_View_Status
        {
            set
            {
                this._FavoritesID_Status = value;
            }
            get
            {
                return this._FavoritesID_Status;
            }
        }

        /// <summary>
        /// FileCount, PageCount, PicCount and ReadCount are plain ints. Their setters accept
        /// negative values and never compare them with each other.
        /// </summary>
        public int FileCount
        {
            set
            {
                this._FileCount = value;
                this._FileCount_Status = true;
            }
            get
            {
                return this._FileCount;
            }
        }

        public bool FileCount_View_Status
        {
            set
            {
                this._FileCount_Status = value;
            }
            get
            {
                return this._FileCount_Status;
            }
        }

        /// <summary>
        /// FileName, FileNo, FilePath, FileRoot, TempFileName and VirtualRoot are independent
        /// strings with independent flags; the class never combines them into one path.
        /// </summary>
        public string FileName
        {
            set
            {
                this._FileName = value;
                this._FileName_Status = true;
            }
            get
            {
                return this._FileName;
            }
        }

        public bool FileName_View_Status
        {
            set
            {
                this._FileName_Status = value;
            }
            get
            {
                return this._FileName_Status;
            }
        }

        public string FileNo
        {
            set
            {
                this._FileNo = value;
                this._FileNo_Status = true;
            }
            get
            {
                return this._FileNo;
            }
        }

        public bool FileNo_View_Status
        {
            set
            {
                this._FileNo_Status = value;
            }
            get
            {
                return this._FileNo_Status;
            }
        }

        public string FilePath
        {
            set
            {
                this._FilePath = value;
                this._FilePath_Status = true;
            }
            get
            {
                return this._FilePath;
            }
        }

        public bool FilePath_View_Status
        {
            set
            {
                this._FilePath_Status = value;
            }
            get
            {
                return this._FilePath_Status;
            }
        }

        public string FileRoot
        {
            set
            {
                this._FileRoot = value;
                this._FileRoot_Status = true;
            }
            get
            {
                return this._FileRoot;
            }
        }

        public bool FileRoot_View_Status
        {
            set
            {
                this._FileRoot_Status = value;
            }
            get
            {
                return this._FileRoot_Status;
            }
        }

        public int FileSize
        {
            set
            {
                this._FileSize = value;
                this._FileSize_Status = true;
            }
            get
            {
                return this._FileSize;
            }
        }

        public bool FileSize_View_Status
        {
            set
            {
                this._FileSize_Status = value;
            }
            get
            {
                return this._FileSize_Status;
            }
        }

        public int FileType
        {
            set
            {
                this._FileType = value;
                this._FileType_Status = true;
            }
            get
            {
                return this._FileType;
            }
        }

        public bool FileType_View_Status
        {
            set
            {
                this._FileType_Status = value;
            }
            get
            {
                return this._FileType_Status;
            }
        }

        /// <summary>
        /// Since Flag is an int and FlagType is an enum, compare with a cast such as Flag ==
        /// (int)FlagType.COMMON_STATE_NORMAL. Those enum values come from Common.Enum.BookFlag, so
        /// changing that type changes what these names mean.
        /// </summary>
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

        public int FreePage
        {
            set
            {
                this._FreePage = value;
                this._FreePage_Status = true;
            }
            get
            {
                return this._FreePage;
            }
        }

        public bool FreePage_View_Status
        {
            set
            {
                this._FreePage_Status = value;
            }
            get
            {
                return this._FreePage_Status;
            }
        }

        /// <summary>
        /// Height and Width are separate ints with separate flags; setting one marks only that one,
        /// and neither is checked against dpi.
        /// </summary>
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

        /// <summary>
        /// IsCompress and IsOnline are ints, not bools, so any int is stored and marked. The class
        /// gives no meaning to particular values.
        /// </summary>
        public int IsCompress
        {
            set
            {
                this._IsCompress = value;
                this._IsCompress_Status = true;
            }
            get
            {
                return this._IsCompress;
            }
        }

        public bool IsCompress_View_Status
        {
            set
            {
                this._IsCompress_Status = value;
            }
            get
            {
                return this._IsCompress_Status;
            }
        }

        public int IsOnline
        {
            set
            {
                this._IsOnline = value;
                this._IsOnline_Status = true;
            }
            get
            {
                return this._IsOnline;
            }
        }

        public bool IsOnline_View_Status
        {
            set
            {
                this._IsOnline_Status = value;
            }
            get
            {
                return this._IsOnline_Status;
            }
        }

        public string KeyWords
        {
            set
            {
                this._KeyWords = value;
                this._KeyWords_Status = true;
            }
            get
            {
                return this._KeyWords;
            }
        }

        public bool KeyWords_View_Status
        {
            set
            {
                this._KeyWords_Status = value;
            }
            get
            {
                return this._KeyWords_Status;
            }
        }

        public string NodeCode
        {
            set
            {
                this._NodeCode = value;
                this._NodeCode_Status = true;
            }
            get
            {
                return this._NodeCode;
            }
        }

        public bool NodeCode_View_Status
        {
            set
            {
                this._NodeCode_Status = value;
            }
            get
            {
                return this._NodeCode_Status;
            }
        }

        /// <summary>
        /// Setting OpenType to 1 (OpenTypeFlag.SELECT_USER) neither sets nor checks UserList; the
        /// two fields are assigned separately.
        /// </summary>
        public int OpenType
        {
            set
            {
                this._OpenType = value;
                this._OpenType_Status = true;
            }
            get
            {
                return this._OpenType;
            }
        }

        public bool OpenType_View_Status
        {
            set
            {
                this._OpenType_Status = value;
            }
            get
            {
                return this._OpenType_Status;
            }
        }

        public int PageCount
        {
            set
            {
                this._PageCount = value;
                this._PageCount_Status = true;
            }
            get
            {
                return this._PageCount;
            }
        }

        public bool PageCount_View_Status
        {
            set
            {
                this._PageCount_Status = value;
            }
            get
            {
                return this._PageCount_Status;
            }
        }

        /// <summary>
        /// PageIndex is not checked against PageCount, so any int, including one past PageCount or
        /// a negative one, is stored.
        /// </summary>
        public int PageIndex
        {
            set
            {
                this._PageIndex = value;
                this._PageIndex_Status = true;
            }
            get
            {
                return this._PageIndex;
            }
        }

        public bool PageIndex_View_Status
        {
            set
            {
                this._PageIndex_Status = value;
            }
            get
            {
                return this._PageIndex_Status;
            }
        }

        public int PicCount
        {
            set
            {
                this._PicCount = value;
                this._PicCount_Status = true;
            }
            get
            {
                return this._PicCount;
            }
        }

        public bool PicCount_View_Status
        {
            set
            {
                this._PicCount_Status = value;
            }
            get
            {
                return this._PicCount_Status;
            }
        }

        public string PictrueUrl
        {
            set
            {
                this._PictrueUrl = value;
                this._PictrueUrl_Status = true;
            }
            get
            {
                return this._PictrueUrl;
            }
        }

        public bool PictrueUrl_View_Status
        {
            set
            {
                this._PictrueUrl_Status = value;
            }
            get
            {
                return this._PictrueUrl_Status;
            }
        }

        public string picview
        {
            set
            {
                this._picview = value;
                this._picview_Status = true;
            }
            get
            {
                return this._picview;
            }
        }

        public bool picview_View_Status
        {
            set
            {
                this._picview_Status = value;
            }
            get
            {
                return this._picview_Status;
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

        public int RepeatID
        {
            set
            {
                this._RepeatID = value;
                this._RepeatID_Status = true;
            }
            get
            {
                return this._RepeatID;
            }
        }

        public bool RepeatID_View_Status
        {
            set
            {
                this._RepeatID_Status = value;
            }
            get
            {
                return this._RepeatID_Status;
            }
        }

        public string Rgb
        {
            set
            {
                this._Rgb = value;
                this._Rgb_Status = true;
            }
            get
            {
                return this._Rgb;
            }
        }

        public bool Rgb_View_Status
        {
            set
            {
                this._Rgb_Status = value;
            }
            get
            {
                return this._Rgb_Status;
            }
        }

        /// <summary>
        /// ScoreCount is an int while ScorePrice is a double; the class computes neither from the
        /// other nor from BookScore.
        /// </summary>
        public int ScoreCount
        {
            set
            {
                this._ScoreCount = value;
                this._ScoreCount_Status = true;
            }
            get
            {
                return this._ScoreCount;
            }
        }

        public bool ScoreCount_View_Status
        {
            set
            {
                this._ScoreCount_Status = value;
            }
            get
            {
                return this._ScoreCount_Status;
            }
        }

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

        public int Seconds
        {
            set
            {
                this._Seconds = value;
                this._Seconds_Status = true;
            }
            get
            {
                return this._Seconds;
            }
        }

        public bool Seconds_View_Status
        {
            set
            {
                this._Seconds_Status = value;
            }
            get
            {
                return this._Seconds_Status;
            }
        }

        /// <summary>
        /// ShareType has no enum here, unlike OpenType and DownLoadType, so its values have no
        /// names in this class.
        /// </summary>
        public int ShareType
        {
            set
            {
                this._ShareType = value;
                this._ShareType_Status = true;
            }
            get
            {
                return this._ShareType;
            }
        }

        public bool ShareType_View_Status
        {
            set
            {
                this._ShareType_Status = value;
            }
            get
            {
                return this._ShareType_Status;
            }
        }

        /// <summary>
        /// RUNREADY and ZIPED in StatusFlag both equal 1, so Status == 1 matches either name.
        /// Converting 1 back to a StatusFlag name cannot tell the two apart.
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

        public string TempFileName
        {
            set
            {
                this._TempFileName = value;
                this._TempFileName_Status = true;
            }
            get
            {
                return this._TempFileName;
            }
        }

        public bool TempFileName_View_Status
        {
            set
            {
                this._TempFileName_Status = value;
            }
            get
            {
                return this._TempFileName_Status;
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
        /// UserID is stored as given; the class does not check it against UserList or any other
        /// field.
        /// </summary>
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

        /// <summary>
        /// Assigning UserList marks it even when the string is empty or null. Its contents are kept
        /// as one unparsed string.
        /// </summary>
        public string UserList
        {
            set
            {
                this._UserList = value;
                this._UserList_Status = true;
            }
            get
            {
                return this._UserList;
            }
        }

        public bool UserList_View_Status
        {
            set
            {
                this._UserList_Status = value;
            }
            get
            {
                return this._UserList_Status;
            }
        }

        public string VirtualRoot
        {
            set
            {
                this._VirtualRoot = value;
                this._VirtualRoot_Status = true;
            }
            get
            {
                return this._VirtualRoot;
            }
        }

        public bool VirtualRoot_View_Status
        {
            set
            {
                this._VirtualRoot_Status = value;
            }
            get
            {
                return this._VirtualRoot_Status;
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

        /// <summary>
        /// The last flag property. Like the others, setting it false unmarks Width after assignment
        /// without resetting Width to 0.
        /// </summary>
        public bool Width_View_Status
        {
            set
            {
                this._Width_Status = value;
            }
            get
            {
                return this._Width_Status;
            }
        }
    }

}
