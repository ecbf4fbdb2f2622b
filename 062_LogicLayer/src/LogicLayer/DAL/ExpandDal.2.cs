using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 扩展DAL 数据层
    /// </summary>
    internal partial class ExpandDal
    {
        /// <summary>
        /// 根据SQL和参数查询集合数据
        /// </summary>
        /// <param name="sb">SQL查询</param>
        /// <param name="parms">参数</param>
        /// <returns>集合对象</returns>
        internal static IList<T> GetList<T>(StringBuilder sb, SqlParameter[] parms)
        {
            //根据查询生成DataTable
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sb, parms);
            // Every query runs as CommandType.Text. sb may hold a full statement or a bare
            // procedure name.
            return QueryFactory.ConvertDataTableToList<T>(dt);            
        }

        #region 无返回结果

        /// <summary>
        /// 执行IDbCommand对象， 返回受影响的行数
        /// </summary>
        /// <param name="cmd">IDbCommand对象</param>
        /// <returns></returns>
        internal static int ExecuteNonQuery(IDbCommand cmd)
        {
            // The caller owns cmd and its connection. The connection must already be open, and
            // this method neither opens, closes nor disposes anything.
            int result = cmd.ExecuteNonQuery();

            return result;
        }

        #endregion
    }
}
