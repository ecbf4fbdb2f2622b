/*
 * Builds and runs parameterized SQL Server queries over the LotterySetting table. GetCondition
 * turns the event ID, SetDate bounds, flag and a history switch into a where clause plus a
 * parameter array. Both GetLotterySetting overloads use it. The paged overload wraps the clause in
 * a ROW_NUMBER window with a count query, and the other returns every match, newest first.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using HostControler;
using System.Data.SqlClient;
using LogicLayer.Model;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 抽奖设定 数据库访问类 
    /// </summary>
    public class DB_LotterySetting : BaseDal
    {
        /// <summary>
        /// 取出条件字符串
        /// </summary>
        /// <param name="eId">活动ID</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">是否有效标志</param>
        /// <param name="isHistory">是否历史数据，-1：全部  1：历史数据 0：非历史数据</param>
        protected static string GetCondition(int eId, string start, string end, int flag, int isHistory, out SqlParameter[] paras)
        {
            ArrayList alStrSql = new ArrayList();
            ArrayList alSqlPara = new ArrayList();

            SqlParameter para = new SqlParameter();

            // An eId of -1 skips the event filter, just as -1 does for flag and isHistory.
            if (eId != -1)
            {
                alStrSql.Add("EventID=@eId");
                para = new SqlParameter("@eId", SqlDbType.Int);
                para.Value = eId;

                alSqlPara.Add(para);
            }
            if (!string.IsNullOrEmpty(start))
            {
                // Both bounds are exclusive and are sent as NVarChar text, which SQL Server
                // compares with SetDate.
                alStrSql.Add("SetDate>@start");
                para = new SqlParameter("@start", SqlDbType.NVarChar);
                para.Value = start;

                alSqlPara.Add(para);
            }
            if (!string.IsNullOrEmpty(end))
            {
                alStrSql.Add("SetDate<@end");
                para = new SqlParameter("@end", SqlDbType.NVarChar);
                para.Value = end;

                alSqlPara.Add(para);
            }
            if (flag != -1)
            {
                alStrSql.Add("Flag=@flag");
                para = new SqlParameter("@flag", SqlDbType.Int);
                para.Value = flag;

                alSqlPara.Add(para);
            }
            // History is judged by calendar day. Style 120 yields yyyy-mm-dd hh:mi:ss, and
            // varchar(10) keeps only the date part, whose zero-padded, year-first form compares
            // correctly as text. A setting dated earlier today therefore counts as non-history.
            // Values other than -1, 0 and 1 add no clause.
            if(isHistory!=-1)
            {
                if (isHistory == 1)//取历史数据
                {
                    // GETDATE is evaluated on the server, so this clause needs no parameter.
                    alStrSql.Add("CONVERT(varchar(10), SetDate, 120) < CONVERT(varchar(10), GETDATE(), 120)");
                }
                else if (isHistory == 0)//取非历史数据
                {
                    alStrSql.Add("CONVERT(varchar(10), SetDate, 120) >= CONVERT(varchar(10), GETDATE(), 120)");
                }
            }
            

            string sqlWhere = string.Empty;
            paras = null;
            if (alStrSql.Count != 0)
            {
                sqlWhere = " where " + string.Join(" and ", alStrSql.ToArray("".GetType()) as string[]);
                // para is either the last parameter built or the blank one, and it only supplies
                // the element type for the array.
                paras = alSqlPara.ToArray(para.GetType()) as SqlParameter[];
            }

            return sqlWhere;
        }

        /// <summary>
        /// 查询抽奖设定
        /// </summary>
        /// <param name="eId">活动ID</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">有效性标识</param>
        /// <param name="isHistory">是否历史,-1：全部  1：历史数据 0：非历史数据</param>
        /// <param name="pageStartIndex">起始页</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="recordNum">记录总数</param>
        /// <returns></returns>
        internal static IList<LotterySettingInfo> GetLotterySetting(int eId, string start, string end, int flag, int isHistory,
                    int pageStartIndex, int pageSize, out int recordNum)
        {
            SqlParameter[] paras = null;
            string sqlWhere = GetCondition(eId, start, end, flag, isHistory, out paras);

            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.Append("SELECT * FROM (");
            // The row window works as in the event query. pageStartIndex 1 and pageSize 20 give
            // TOP 20 and RowNumber>0, which is rows 1 to 20 by SetDate descending.
            sqlSelect.AppendFormat("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY SetDate DESC) AS RowNumber,", pageStartIndex + pageSize - 1);
            sqlSelect.AppendFormat("* FROM [LotterySetting] {0}) as tmpTable where RowNumber>{1}", sqlWhere, pageStartIndex - 1);

            StringBuilder sqlCount = new StringBuilder("SET NOCOUNT ON;");
            sqlCount.Append("SELECT COUNT(*) AS RecordNum FROM [LotterySetting] ");
            // The count shares the where clause and parameters, so recordNum covers every page.
            sqlCount.Append(sqlWhere);

            IList<LotterySettingInfo> list = ExpandDalControl.GetPageList<LotterySettingInfo>(sqlSelect, sqlCount, paras, out recordNum);
            return list;
        }

        /// <summary>
        /// 查询抽奖设定
        /// </summary>
        /// <param name="eId">活动ID</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">有效性标识</param>
        internal static IList<LotterySettingInfo> GetLotterySetting(int eId, string start, string end, int flag)
        {
            SqlParameter[] paras = null;
            // Passes -1 for isHistory, so this overload never filters by today's date.
            string sqlWhere = GetCondition(eId, start, end, flag, -1, out paras);

            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.AppendFormat("SELECT * FROM [LotterySetting] {0} ORDER BY SetDate DESC", sqlWhere);

            IList<LotterySettingInfo> list = ExpandDalControl.GetList<LotterySettingInfo>(sqlSelect, paras);
            return list;
        }
    }
}
