/*
 * Gathers every descendant of a parent row in a self-referencing first table into a new DataSet
 * with the same schema.
 */
using System;
using System.Data;


namespace Framework.Core.Util
{
    /// <summary>
    /// dataset工具类
    /// </summary>
    public class DataSetUtil
    {
        /// <summary>
        /// 利用主从表之间的结构信息过滤数据集
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="selfName">表中的主键名</param>
        /// <param name="parentName">表中的父键名</param>
        /// <param name="parentId">记录父键值</param>
        public static DataSet FilterDataSet(DataSet ds,string selfName,string parentName,object parentId)
        {
            // Clone copies the schema without rows, so the result starts empty.
            DataSet fds = ds.Clone();
            string strFilter = parentName + " = '{0}'";
            // The id is put into a quoted filter; for parentName "PID" and id 5 the filter is PID
            // = '5'.
            DataRow[] childRow = ds.Tables[0].Select(String.Format(strFilter,parentId));
            fds.Merge(childRow);

            foreach(DataRow dr in childRow)
            {
                // Recursion ends at rows that have no children, and each level's rows are merged
                // into fds.
                fds.Merge(FilterDataSet(ds,selfName,parentName,dr[selfName]));
            }

            return fds;
        }
    }
}
