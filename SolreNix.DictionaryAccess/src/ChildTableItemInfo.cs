/*
 * Describes one input item of a child edit window. It records the field the item edits, its
 * control type, display order, width and layout, and whether it is shown, read-only, nullable or
 * posts back automatically. It also holds a validation pattern and the SQL that feeds a drop-down
 * list. Only property storage is defined; nothing here fills or checks the values.
 */
using System;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 子录入窗口项
    /// </summary>
    public class ChildTableItemInfo
    {
        /// <summary>
        /// childEditID names the window the item belongs to, and fieldCode names the field it
        /// edits; together they identify the item.
        /// </summary>
        private string childEditID = "";
        private string fieldCode = "";
        /// <summary>
        /// The bool, numeric and enum fields have no initializer. A new item therefore starts
        /// hidden, editable, non-nullable and without auto postback, at order 0 and width 0, with
        /// each enum at its zero value.
        /// </summary>
        private bool bShow;
        private EDITITEMTYPE itemType;
        private int showOrder;
        private bool bReadOnly;
        private bool bAutoPostBack;
        private long width;
        private ARRANGETYPE arrangeType;
        private bool bNullable;
        /// <summary>
        /// Starts as "", so an unset pattern is an empty string rather than null.
        /// </summary>
        private string regularExpress = "";
        /// <summary>
        /// Unlike the other strings this field has no initializer and starts as null, so readers
        /// must handle null as well as "".
        /// </summary>
        private string selectRangeSQL;
        /// <summary>
        /// 所在的录入框
        /// </summary>
        public string ChildEditID
        {
            get { return childEditID; }
            set{childEditID=value;}
        }
        /// <summary>
        /// 录入项字段
        /// </summary>
        public string FieldCode
        {
            get { return fieldCode; }
            set { fieldCode = value; }
        }
        /// <summary>
        /// 是否自动回发
        /// </summary>
        public bool AutoPostBack
        {
            get { return bAutoPostBack; }
            set { bAutoPostBack = value; }
        }
        /// <summary>
        /// 录入项排序
        /// </summary>
        public int ShowOrder
        {
            get { return showOrder; }
            set { showOrder = value; }
        }
        /// <summary>
        /// 录入控件类型 
        /// </summary>
        public EDITITEMTYPE ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
        /// <summary>
        /// 是否只读
        /// </summary>
        public bool ReadOnly
        {
            get { return bReadOnly; }
            set { bReadOnly = value; }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Show
        {
            get { return bShow; }
            set { bShow = value; }
        }
        /// <summary>
        /// 是否可以为空
        /// </summary>
        public bool Nullable
        {
            get { return bNullable; }
            set { bNullable = value; }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public long Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 排列方式
        /// </summary>
        public ARRANGETYPE ArrangeType
        {
            get { return arrangeType; }
            set { arrangeType = value; }
        }
        /// <summary>
        /// 正则表达式验证规则
        /// </summary>
        public string RegularExpress
        {
            get { return regularExpress; }
            set { regularExpress = value; }
        }
        /// <summary>
        /// 显示在下拉列表中的数据
        /// </summary>
        public string SelectRangeSQL
        {
            get { return selectRangeSQL; }
            set { selectRangeSQL = value; }
        }
    }
}
