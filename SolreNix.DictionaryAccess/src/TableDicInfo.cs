/*
 * Plain data holder for one table dictionary row. TableDicAccess fills it from the reader, caches
 * it, and shares that one instance between callers. String fields start as empty strings, so a
 * DBNull column reads back as "" rather than null. The bool, int and enum fields keep their type
 * defaults.
 */
namespace SolreNix.DictionaryAccess
{
    public class TableDicInfo
    {
        /// <summary>
        /// Stays 0, which is TABLETYPE.Type_BasicData, when nTableType is DBNull.
        /// </summary>
        private TABLETYPE tableType;

        /// <summary>
        /// Set from the bView column through Common.ToBoolean and exposed as View.
        /// </summary>
        private bool bView;

        private bool bSysTable;

        /// <summary>
        /// Copied from nShowOrder; it is 0 when that column is DBNull.
        /// </summary>
        private int showOrder;

        private bool bDisplay;

        private string moduleID = "";

        private string tableCode = "";

        private string tableName = "";

        private string parentTable = "";

        private string parentConnectField = "";

        /// <summary>
        /// Filled from the vPrimaryKey column, not from a column of the same name.
        /// </summary>
        private string primaryField = "";

        private string displayField = "";

        /// <summary>
        /// Filled from the vGroupbyField column.
        /// </summary>
        private string groupField = "";

        private string parentField = "";

        /// <summary>
        /// Holds the vOrderSql text, trimmed at load; this class stores it without parsing it.
        /// </summary>
        private string orderSql = "";

        private string businessKey = "";

        public TableDicInfo()
        {
        }

        public TABLETYPE TableType
        {
            get { return tableType; }
            set { tableType = value; }
        }

        public bool View
        {
            get { return bView; }
            set { bView = value; }
        }

        public string ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }

        public string TableCode
        {
            get { return tableCode; }
            set { tableCode = value; }
        }

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        public string ParentTable
        {
            get { return parentTable; }
            set { parentTable = value; }
        }

        public string ParentConnectField
        {
            get { return parentConnectField; }
            set { parentConnectField = value; }
        }

        public string PrimaryField
        {
            get { return primaryField; }
            set { primaryField = value; }
        }

        public string DisplayField
        {
            get { return displayField; }
            set { displayField = value; }
        }

        public string GroupField
        {
            get { return groupField; }
            set { groupField = value; }
        }

        public string ParentField
        {
            get { return parentField; }
            set { parentField = value; }
        }

        public bool SysTable
        {
            get { return bSysTable; }
            set { bSysTable = value; }
        }

        public bool Display
        {
            get { return bDisplay; }
            set { bDisplay = value; }
        }

        public int ShowOrder
        {
            get { return showOrder; }
            set { showOrder = value; }
        }

        public string OrderSql
        {
            get { return orderSql; }
            set { orderSql = value; }
        }

        public string BusinessKey
        {
            get { return businessKey; }
            set { businessKey = value; }
        }
    }
}
