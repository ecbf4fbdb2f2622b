/*
 * Runs SQL text through SQLPlus and turns the resulting DataTable into typed lists with
 * DataConvert. For paging, callers either write their own page and count statements or call
 * PageProc, which builds ROW_NUMBER paging SQL for one table or view. Both paths end in
 * GetPageList, which runs the page query and the count query, each with its own copy of the
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Common.DataOperation;

namespace HostControler
{
    /// <summary>
    /// 扩展DAL：按SQL查询列表、分页查询
    /// </summary>
    public class ExpandDalControl
    {
        /// <summary>
        /// 根据SQL和参数查询集合数据
        /// </summary>
        public static IList<T> GetList<T>(StringBuilder sb, SqlParameter[] parms)
        {
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sb, parms);
            return DataConvert.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 分页查询：pageSql取出当页记录，recordSql取出总记录数，两条语句使用同样的参数
        /// </summary>
        public static DataTable GetPageList(StringBuilder pageSql, StringBuilder recordSql, SqlParameter[] parms, out int recordNum)
        {
            // Each statement gets its own cloned parameter array because a SqlParameter can belong
            // to only one command's parameter collection at a time; passing the same objects to a
            // second command can throw while the first still holds them.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, pageSql, CloneParameters(parms));
            object count = SQLPlus.ExecuteScalar(CommandType.Text, recordSql, CloneParameters(parms));
            // A null or DBNull count becomes 0, so recordNum is always set even when the count
            // query returns no value.
            recordNum = (count == null || count == DBNull.Value) ? 0 : Convert.ToInt32(count);
            return dt;
        }

        /// <summary>
        /// 分页查询，返回实体列表
        /// </summary>
        public static IList<T> GetPageList<T>(StringBuilder pageSql, StringBuilder recordSql, SqlParameter[] parms, out int recordNum)
        {
            return DataConvert.DataTableToList<T>(GetPageList(pageSql, recordSql, parms, out recordNum));
        }

        /// <summary>
        /// 分页查询表或视图
        /// </summary>
        /// <param name="tableName">表名或视图名</param>
        /// <param name="fields">查询的字段</param>
        /// <param name="key">主键</param>
        /// <param name="where">条件（不含where）</param>
        /// <param name="order">排序（不含order by）</param>
        /// <param name="orderType">排序方式</param>
        /// <param name="pageCount">页数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageStartIndex">页码（从1开始）：各页面传 AspNetPager 的 CurrentPageIndex</param>
        /// <param name="recordNum">总记录数</param>
        /// <param name="pages">总页数</param>
        public static IList<T> PageProc<T>(string tableName, string fields, string key, string where, string order, int orderType, int pageCount, int pageSize, int pageStartIndex, out int recordNum, out int pages)
        {
            // A where or order made only of blanks counts as empty; with no order, the key column
            // becomes the sort, since ROW_NUMBER needs an ORDER BY.
            string strWhere = string.IsNullOrEmpty(where) || where.Trim().Length == 0 ? "" : " where " + where;
            string strOrder = string.IsNullOrEmpty(order) || order.Trim().Length == 0 ? key : order;
            StringBuilder pageSql = new StringBuilder();
            pageSql.AppendFormat("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY {0}) AS RowNumber, {1} FROM {2}{3}) as tmpTable", strOrder, fields, tableName, strWhere);
            // pageStartIndex is 1-based: page 3 with pageSize 10 gives firstRow 21 and selects
            // rows 21 to 30.
            int firstRow = (pageStartIndex - 1) * pageSize + 1;
            pageSql.AppendFormat(" where RowNumber between {0} and {1} ORDER BY RowNumber", firstRow, firstRow + pageSize - 1);
            StringBuilder recordSql = new StringBuilder();
            recordSql.AppendFormat("SELECT COUNT(*) FROM {0}{1}", tableName, strWhere);
            // No parameters are passed, so both statements carry all their values in their text.
            IList<T> list = GetPageList<T>(pageSql, recordSql, null, out recordNum);
            // Ceiling division: 25 records at 10 per page give (25+9)/10 = 3 pages; a pageSize of
            // 0 or less gives 0 instead of dividing by zero.
            pages = pageSize > 0 ? (recordNum + pageSize - 1) / pageSize : 0;
            return list;
        }

        static SqlParameter[] CloneParameters(SqlParameter[] parms)
        {
            // Null stays null, so calls without parameters pass straight through.
            if (parms == null)
            {
                return null;
            }
            SqlParameter[] copy = new SqlParameter[parms.Length];
            for (int i = 0; i < parms.Length; i++)
            {
                // SqlParameter implements ICloneable explicitly, hence the cast; each copy keeps
                // the name, type and value but belongs to no command yet.
                copy[i] = (SqlParameter)((ICloneable)parms[i]).Clone();
            }
            return copy;
        }
    }
}
