namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// Voucher-level settings. Every string starts empty and every int starts at 0, so an unset
    /// property never reads as null.
    /// </summary>
    public class VoucherTotalInfo
    {
        private string voucherID = "";
        private string totalInfoDesc = "";
        /// <summary>
        /// TableCodes holds several table codes in one string. MainTable and TableConnectSql
        /// describe how those tables are joined.
        /// </summary>
        private string tableCodes = "";
        private string mainTable = "";
        private string tableConnectSql = "";
        private int showOrder = 0;
        private int editItemCols = 0;
        /// <summary>
        /// ChildEditIDs lists the child edit ids as one string. Each id is meant to be resolved
        /// through GetChildEditTotalInfo.
        /// </summary>
        private string childEditIDs = "";
        private string orderSql = "";


        public VoucherTotalInfo()
        {

        }

        public string VoucherID
        {
            get { return voucherID; }
            set { voucherID = value; }
        }

        /// <summary>
        /// TotalInfoDesc is private, so it is not exposed to callers.
        /// </summary>
        private string TotalInfoDesc
        {
            get { return totalInfoDesc; }
            set { totalInfoDesc = value; }
        }

        public string TableCodes
        {
            get { return tableCodes; }
            set { tableCodes = value; }
        }

        public string MainTable
        {
            get { return mainTable; }
            set { mainTable = value; }
        }

        public string TableConnectSql
        {
            get { return tableConnectSql; }
            set { tableConnectSql = value; }
        }

        public int ShowOrder
        {
            get { return showOrder; }
            set { showOrder = value; }
        }

        public int EditItemCols
        {
            get { return editItemCols; }
            set { editItemCols = value; }
        }

        public string ChildEditIDs
        {
            get { return childEditIDs; }
            set { childEditIDs = value; }
        }
        public string OrderSql { get => orderSql; set => orderSql = value; }
    }
// ChildEditTotalInfo stands twice: the copy of ChildEditTotalInfo.cs is built.
#if VOUCHERTOTALINFO_CHILDEDITTOTALINFO


    /// <summary>
    /// Settings for one child edit table. The two enum fields default to the enum's zero value.
    /// </summary>
    public class ChildEditTotalInfo
    {
        private string childEditID = "";
        private string tableCode = "";
        private string busySelectField = "";
        private BUSYSELECTSTYLE busySelectFieldStyle;
        private BUSYSELECTTYPE busySelectType;
        private string orderSql = "";
        private string refRangeSQL = "";

        public string ChildEditID
        {
            get { return childEditID; }
            set { childEditID = value; }
        }

        public string TableCode
        {
            get { return tableCode; }
            set { tableCode = value; }
        }

        public string BusySelectField
        {
            get { return busySelectField; }
            set { busySelectField = value; }
        }

        public BUSYSELECTSTYLE BusySelectFieldStyle
        {
            get { return busySelectFieldStyle; }
            set { busySelectFieldStyle = value; }
        }

        public BUSYSELECTTYPE BusySelectType
        {
            get { return busySelectType; }
            set { busySelectType = value; }
        }

        public string OrderSql
        {
            get { return orderSql; }
            set { orderSql = value; }
        }

        /// <summary>
        /// RefRangeSQL is a SQL fragment kept as text. It starts as an empty string.
        /// </summary>
        public string RefRangeSQL { get => refRangeSQL; set => refRangeSQL = value; }
    }
#endif
}
