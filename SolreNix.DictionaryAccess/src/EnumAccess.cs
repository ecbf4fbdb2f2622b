namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 表格类型
    /// </summary>
    public enum TABLETYPE
    {
        /// <summary>
        /// 基础类型
        /// </summary>
        Type_BasicData = 0,

        /// <summary>
        /// 业务数据类型
        /// </summary>
        Type_BusinessData = 1,

        /// <summary>
        /// 临时数据类型
        /// </summary>
        Type_TempData = 8,

        /// <summary>
        /// 其他数据类型
        /// </summary>
        Type_OtherType = 99
    }

    /// <summary>
    /// 表格数据样式
    /// </summary>
    public enum TABLESTYLE
    {
        /// <summary>
        /// 表格类型,可编辑
        /// </summary>
        Style_Table = 1,

        /// <summary>
        /// 视图类型,不可编辑
        /// </summary>
        Style_View = 0
    }
    /// <summary>
    /// 字段类型
    /// </summary>
    public enum FIELDTYPE
    {
        /// <summary>
        /// 整型
        /// </summary>
        TYPE_Integer = 1,

        /// <summary>
        /// 浮点型
        /// </summary>
        TYPE_Float = 2,

        /// <summary>
        /// 有精度浮点型
        /// </summary>
        TYPE_Decimal = 3,

        /// <summary>
        /// 逻辑类型
        /// </summary>
        TYPE_Bool = 4,

        /// <summary>
        /// 字符串型
        /// </summary>
        TYPE_String = 5,

        /// <summary>
        /// 日期类型
        /// </summary>
        TYPE_Date = 6,

        /// <summary>
        /// 枚举型
        /// </summary>
        TYPE_Reference = 7,

        /// <summary>
        /// 多媒体类型
        /// </summary>
        TYPE_Media = 8,

        /// <summary>
        /// Timestamp field type.
        /// </summary>
        TYPE_TimeStamp = 9
    }

    /// <summary>
    /// Edit control type of a form item. The values are not contiguous, so a stored number should
    /// be checked against the defined members.
    /// </summary>
    public enum EDITITEMTYPE
    {
        TYPE_NumericEdit = 1,
        TYPE_StringEdit = 2,
        TYPE_ComboBoxBool = 3,
        TYPE_Date = 4,
        TYPE_ComboBoxReference = 5,
        TYPE_Reference = 6,
        TYPE_MultiReference = 7,
        /// <summary>
        /// Values 27 to 32 sit apart from the 1 to 7 block; keep them unchanged, since stored rows
        /// hold these numbers.
        /// </summary>
        TYPE_RadioBool = 27,
        TYPE_RefInput = 29,
        TYPE_Label = 30,
        TYPE_RadioList = 31,
        TYPE_CheckBoxList = 32
    }

    /// <summary>
    /// 浏览选择样式
    /// </summary>
    public enum BUSYSELECTSTYLE
    {
        /// <summary>
        /// 使用编码栏位
        /// </summary>
        BusySelect_OnlyCode = 1,

        /// <summary>
        /// 使用描述栏位
        /// </summary>
        BusySelect_OnlyDesc = 2,

        /// <summary>
        /// 编码+描述=名称
        /// </summary>
        BusySelect_Both = 3
    }

    /// <summary>
    /// 有操作数据浏览选择器多选类型
    /// </summary>
    public enum BUSYSELECTTYPE
    {
        /// <summary>
        /// 单选
        /// </summary>
        BusySelect_Single = 1,

        /// <summary>
        /// 多选
        /// </summary>
        BusySelect_Multi = 2
    }

    /// <summary>
    /// 列表栏位类型
    /// </summary>
    public enum LISTITEMTYPE
    {
        /// <summary>
        /// 绑定字段列
        /// </summary>
        TYPE_BoundColumn = 1,

        /// <summary>
        /// 链接列
        /// </summary>
        TYPE_LinkColumn = 2,

        /// <summary>
        /// 绑定链接列
        /// </summary>
        TYPE_BoundLinkColumn = 3
    }

    /// <summary>
    /// 明细项编排类型
    /// </summary>
    public enum ARRANGETYPE
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        TYPE_LeftArrange = 1,

        /// <summary>
        /// 中对齐
        /// </summary>
        TYPE_MiddleArrange = 2,

        /// <summary>
        /// 右对齐
        /// </summary>
        TYPE_RightArrange = 3
    }

    /// <summary>
    /// 表格页表类型
    /// </summary>
    public enum VOUCHERTABLETYPE
    {
        /// <summary>
        /// 主表
        /// </summary>
        TYPE_MAIN = 0,
        /// <summary>
        /// 辅表
        /// </summary>
        TYPE_BOTHER = 1,
    }
}
