/*
 * Builds database helpers on Enterprise Library, each wired to the Business logger. Every call
 * returns a new EntLibDBHelper, and callers see it only as IDBHelper. The parameterless overload
 * leaves DatabaseName unset. The other overload sets it to the given connection-string name.
 */
using Framework.Core.Log;

namespace Framework.Core.DAO
{
    /// <summary>
    /// 数据库访问助手工厂
    /// </summary>
    public class DBHelperFactory
    {
        /// <summary>
        /// 默认数据库(dataConfiguration的defaultDatabase)的助手
        /// </summary>
        public static IDBHelper CreateInstance()
        {
            EntLibDBHelper dbHelper = new EntLibDBHelper();
            dbHelper.Logger = LoggerManager.GetLogger(LogCategory.Business);
            return dbHelper;
        }

        /// <summary>
        /// 指定数据库(connectionStrings中的名称)的助手
        /// </summary>
        /// <param name="dbHelperName">数据库名称</param>
        public static IDBHelper CreateInstance(string dbHelperName)
        {
            EntLibDBHelper dbHelper = new EntLibDBHelper();
            dbHelper.DatabaseName = dbHelperName;
            dbHelper.Logger = LoggerManager.GetLogger(LogCategory.Business);
            return dbHelper;
        }
    }
}
