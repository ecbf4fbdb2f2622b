/*
 * Builds a select over a table that CacheConfigManage has configured, applying its filter
 * condition and row cap, and runs it through the helper set on DBHelper. A table with no
 * configuration returns null. DBHelper must be set before QueryTableData is called, because the
 * provider check and the query both go through it.
 */
using System.Linq;
using System.Data;
using Framework.Core.DAO;

namespace Framework.Core.Web.CommonDataCache
{
    /// <summary>
    /// 根据缓存数据配置来取DATATABLE
    /// </summary>
    internal class CacheDataManage
    {
        private IDBHelper _dbHelper;
        public IDBHelper DBHelper
        {
            get { return _dbHelper; }
            set { this._dbHelper = value; }
        }

        private DataTable LoadDataTableBySql(string strSql)
        {
            DataSet ds = _dbHelper.ExecuteDataSet(strSql);
            // Only the first result set is returned.
            return ds.Tables[0];
        }

        public DataTable QueryTableData(string tableName)
        {
            CacheConfigManage configManage = CacheConfigManage.Instance;
            if (configManage.IsExistCacheConfig(tableName))
            {
                int size=configManage.GetCacheSize(tableName);
                string filterCondition = configManage.GetFilterCondition(tableName);

                // The table name and filter condition are concatenated into the SQL text as they
                // stand.
                string sql="select * from " + tableName;
                // The always-true "1=1" lets the filter be appended with " and " whether or not
                // one exists.
                string sqlWhere = " where 1=1";

                if (!string.IsNullOrEmpty(filterCondition))
                {
                    sqlWhere += " and " + filterCondition;
                }
                sql += sqlWhere;

                // A size of zero or less means no row cap. With size 50 on Oracle the query
                // becomes "select * from (select * from T where 1=1) where rownum <= 50"; on SQL
                // Server it becomes "select top 50 * from T where 1=1". Any other provider gets no
                // cap, and a null helper is judged by the default database.
                if (size > 0)
                {
                    if (DB.IsOracle(_dbHelper))
                    {
                        sql = "select * from (" + sql + ") where rownum <= " + size;
                    }
                    else if (DB.IsSqlServer(_dbHelper))
                    {
                        sql = "select top " + size + " * from " + tableName + sqlWhere;
                    }
                }

                return LoadDataTableBySql(sql);
            }
            return null;
        }
    }
}
