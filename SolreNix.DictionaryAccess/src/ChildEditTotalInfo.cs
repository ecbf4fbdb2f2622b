/*
 * Holds one child edit window's settings as filled by ChildEditTotalAccess.FillChildEditTotalInfo:
 * its ID, its table, the comparison field with its source and mode, the ordering SQL and the
 * reference range SQL.
 */
namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 子录入窗口
    /// </summary>
    public class ChildEditTotalInfo
    {
        /// <summary>
        /// String fields start as "", so a DBNull column during the fill leaves an empty string
        /// rather than null.
        /// </summary>
        private string childEditID = "";
        private string tableCode = "";
        private string busySelectField = "";
        /// <summary>
        /// This and busySelectType have no initializer, so they hold the enum's zero value until
        /// set; that is also what a DBNull column leaves.
        /// </summary>
        private BUSYSELECTSTYLE busySelectFieldStyle;
        private BUSYSELECTTYPE busySelectType;
        /// <summary>
        /// This and refRangeSQL hold SQL text copied from the dictionary row, changed only by
        /// trimming.
        /// </summary>
        private string orderSql = "";
        private string refRangeSQL = "";

        /// <summary>
        /// 子窗体比较项字段
        /// </summary>
        public string BusySelectField
        {
            get { return busySelectField; }
            set { busySelectField = value; }
        }

        /// <summary>
        /// 比较项字段参数来源
        /// </summary>
        public BUSYSELECTSTYLE BusySelectFieldStyle
        {
            get { return busySelectFieldStyle; }
            set { busySelectFieldStyle = value; }
        }

        /// <summary>
        /// 子窗口比较方式
        /// </summary>
        public BUSYSELECTTYPE BusySelectType
        {
            get { return busySelectType; }
            set { busySelectType = value; }
        }

        /// <summary>
        /// 子窗口id号
        /// </summary>
        public string ChildEditID
        {
            get { return childEditID; }
            set { childEditID = value; }
        }

        /// <summary>
        /// 显示字段排序语句
        /// </summary>
        public string OrderSql
        {
            get { return orderSql; }
            set { orderSql = value; }
        }

        /// <summary>
        /// 参照窗口SQL查询语句
        /// </summary>
        public string RefRangeSQL
        {
            get { return refRangeSQL; }
            set { refRangeSQL = value; }
        }

        /// <summary>
        /// 子窗体所在表
        /// </summary>
        public string TableCode
        {
            get { return tableCode; }
            set { tableCode = value; }
        }
    }
}
