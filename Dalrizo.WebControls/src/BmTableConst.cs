namespace Dalrizo.WebControls
{
    /// <summary>
    ///CSS类名管理
    /// </summary>
    public class BmTableCssClassConst
    {
        /// <summary>
        ///表格类
        /// </summary>
        public const string CSS_CLASS_TABLE = "BmTable";

        /// <summary>
        ///表头行
        /// </summary>
        public const string CSS_CLASS_HEADROW = "BmTable_HeadRow";

        /// <summary>
        ///表头单元格
        /// </summary>
        public const string CSS_CLASS_HEADCELL = "BmTable_HeadCell";

        /// <summary>
        ///内容一般行
        /// </summary>
        public const string CSS_CLASS_NORMAL_ROW = "BmTable_NormalRow";

        /// <summary>
        ///内容一般交替行
        /// </summary>
        public const string CSS_CLASS_SWITCH_ROW = "BmTable_SwitchRow";

        /// <summary>
        ///内容高亮行
        /// </summary>
        public const string CSS_CLASS_HIGHTLIGHT_ROW = "BmTable_HightLightRow";

        /// <summary>
        ///内容单元格
        /// </summary>
        public const string CSS_CLASS_BODYCELL = "BmTable_BodyCell";

        /// <summary>
        ///底部行
        /// </summary>
        public const string CSS_CLASS_FOOT_ROW = "BmTable_FootRow";

        /// <summary>
        ///底部单元格
        /// </summary>
        public const string CSS_CLASS_FOOTCELL = "BmTable_FootCell";
    }




    public class BmTableCommandConst
    {
        public const string DELETE = "Delete";
        public const string RELOAD = "Reload";
    }
}
