namespace LogicLayer.DAL
{
    /// <summary>
    /// 一些基本设置,如表的合法性验证
    /// </summary>
    public class BaseSet
    {
        /// <summary>
        /// 主键的键名
        /// </summary>
        public static string PrimaryKey
        {
            get { return "PrimaryKey"; }
        }
        /// <summary>
        /// 表名的键名
        /// </summary>
        public static string TableName
        {
            get { return "TableName"; }
        }
        /// <summary>
        /// 视图状态的键名
        /// </summary>
        public static string ViewStatus
        {
            get { return "_View_Status"; }
        }
        /// <summary>
        /// SQL Server2000和MS Access中值为空的通用解决方案
        /// </summary>
        public static string NULL
        {
            get { return "@null"; }
        }
        /// <summary>
        /// 取系统变量默认长时间
        /// </summary>
        public static string DateTimeLongNull
        {
            get { return "1900-01-01 00:00:00"; }
        }
        /// <summary>
        /// 取系统变量默认短时间
        /// </summary>
        public static string DateShortNull
        {
            get { return "0001-1-1 0:00:00"; }
        }

        /// <summary>
        /// 取系统变量默认短时间
        /// </summary>
        public static string DateTimeShortNull
        {
            get { return "1900-1-1 0:00:00"; }
        }

    }
}
