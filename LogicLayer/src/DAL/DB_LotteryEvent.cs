/*
 * Builds and runs parameterized SQL Server queries over the LotteryEvent table. Both
 * GetLotteryEvents overloads use GetCondition, which turns the name and flag filters into a where
 * clause plus a matching parameter array. The paged overload wraps that clause in a ROW_NUMBER
 * window and runs a separate count with the same clause. GetLEventsByAwardId matches one ID inside
 * a comma-separated column, and IsExistEventName counts Flag-0 rows to test name uniqueness.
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
    /// 抽奖活动 数据库访问类 
    /// </summary>
    public class DB_LotteryEvent : BaseDal
    {
        /// <summary>
        /// 取出条件字符串
        /// </summary>
        /// <param name="name">活动名称</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">是否有效标志</param>
        protected static string GetCondition(string name, string start, string end, int flag, out SqlParameter[] paras)
        {
            ArrayList alStrSql = new ArrayList();
            ArrayList alSqlPara = new ArrayList();

            // The blank parameter gives para a definite value, so the compiler accepts its use
            // when the array is built.
            SqlParameter para = new SqlParameter();

            if (!string.IsNullOrEmpty(name))
            {
                // The wildcards are concatenated in SQL, so the name stays a parameter and can
                // match anywhere in Name; % or _ in the input still act as wildcards.
                alStrSql.Add("Name like '%'+@name+'%'");
                para = new SqlParameter("@name", SqlDbType.NVarChar);
                para.Value = name;

                alSqlPara.Add(para);
            }
            // A flag of -1 means no flag filter.
            if (flag != -1)
            {
                alStrSql.Add("Flag=@flag");
                para = new SqlParameter("@flag", SqlDbType.Int);
                para.Value = flag;

                alSqlPara.Add(para);
            }

            string sqlWhere = string.Empty;
            // With no filters the method returns an empty string and null parameters, which yields
            // an unfiltered query.
            paras = null;
            if (alStrSql.Count != 0)
            {
                // The leading space lets callers append the clause right after the table name. For
                // example, name "spring" and flag 0 give " where Name like '%'+@name+'%' and
                // Flag=@flag" with two parameters.
                sqlWhere = " where " + string.Join(" and ", alStrSql.ToArray("".GetType()) as string[]);
                paras = alSqlPara.ToArray(para.GetType()) as SqlParameter[];
            }

            return sqlWhere;
        }

        /// <summary>
        /// 查询抽奖活动
        /// </summary>
        /// <param name="name">活动名称</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">有效性标志</param>
        /// <param name="pageStartIndex">起始页</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="recordNum">记录总数</param>
        /// <returns></returns>
        internal static IList<LotteryEventInfo> GetLotteryEvents(string name, string start, string end, int flag,
                    int pageStartIndex, int pageSize, out int recordNum)
        {
            SqlParameter[] paras = null;
            string sqlWhere = GetCondition(name, start, end, flag, out paras);

            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.Append("SELECT * FROM (");
            // pageStartIndex is a 1-based row position. With pageStartIndex 11 and pageSize 10,
            // TOP 20 numbers the newest 20 rows by CreateTime, and the outer RowNumber>10 keeps
            // rows 11 to 20.
            sqlSelect.AppendFormat("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY CreateTime DESC) AS RowNumber,", pageStartIndex + pageSize - 1);
            sqlSelect.AppendFormat("* FROM [LotteryEvent] {0}) as tmpTable where RowNumber>{1}", sqlWhere, pageStartIndex - 1);

            StringBuilder sqlCount = new StringBuilder("SET NOCOUNT ON;");
            // The count uses the same where clause and parameters, so recordNum is the total
            // across all pages.
            sqlCount.Append("SELECT COUNT(*) AS RecordNum FROM [LotteryEvent] ");
            sqlCount.Append(sqlWhere);
            IList<LotteryEventInfo> list = ExpandDalControl.GetPageList<LotteryEventInfo>(sqlSelect, sqlCount, paras, out recordNum);
            return list;
        }

        /// <summary>
        /// 查询抽奖活动
        /// </summary>
        /// <param name="name">活动名称</param>
        /// <param name="start">开始时间区间始</param>
        /// <param name="end">开始时间区间终</param>
        /// <param name="flag">有效性标志</param>
        internal static IList<LotteryEventInfo> GetLotteryEvents(string name, string start, string end, int flag)
        {
            SqlParameter[] paras = null;
            string sqlWhere = GetCondition(name, start, end, flag, out paras);

            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.AppendFormat("SELECT * FROM [LotteryEvent] {0} ORDER BY CreateTime DESC", sqlWhere);

            IList<LotteryEventInfo> list = ExpandDalControl.GetList<LotteryEventInfo>(sqlSelect, paras);
            return list;
        }

        /// <summary>
        /// 根据奖品ID取抽奖活动列表
        /// </summary>
        internal static IList<LotteryEventInfo> GetLEventsByAwardId(int aId)
        {
            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            // AwardIDs holds comma-separated IDs, and wrapping both it and the search value in
            // commas forces a whole-ID match. For aId 3, ",3," is absent from ",13,4," but present
            // in ",13,3,". Only rows with Flag 0 are returned.
            sqlSelect.Append("SELECT * FROM [LotteryEvent] WHERE Charindex(@aId,','+AwardIDs+',',0)>0 and Flag=0");
            SqlParameter[] paras = { new SqlParameter("@aId", SqlDbType.NVarChar) };
            paras[0].Value = "," + aId + ",";
            IList<LotteryEventInfo> list = ExpandDalControl.GetList<LotteryEventInfo>(sqlSelect, paras);
            return list;
        }

        //验证活动名称的唯一性
        internal static bool IsExistEventName(int eId, string eName)
        {
            StringBuilder sqlSel = new StringBuilder("SET NOCOUNT ON;");
            sqlSel.Append("SELECT COUNT(1) FROM LotteryEvent ");

            ArrayList sqlList = new ArrayList();
            ArrayList paraList = new ArrayList();
            SqlParameter para = new SqlParameter();
            // Flag=0 is always added, so the where clause is always built and only Flag-0 events
            // are counted.
            sqlList.Add("Flag=0");

            // A nonzero eId excludes that event, so an edited event does not collide with its own
            // name; an eId of 0 checks against every event.
            if (eId != 0)
            {
                sqlList.Add("ID<>@eId ");
                para = new SqlParameter("@eId", SqlDbType.Int);
                para.Value = eId;
                paraList.Add(para);
            }

            if (!string.IsNullOrEmpty(eName))
            {
                sqlList.Add("Name=@eName ");
                para = new SqlParameter("@eName", SqlDbType.NVarChar);
                // The name is matched in HTML-encoded form, so for example a&b is compared as
                // a&amp;b.
                para.Value = System.Web.HttpUtility.HtmlEncode(eName);
                paraList.Add(para);
            } 

            SqlParameter[] paras = null;
            if (sqlList.Count != 0)
            {
                string strWhere = string.Join(" and ", sqlList.ToArray("".GetType()) as string[]);
                sqlSel.Append(" where " + strWhere);
                // When eId is 0 and the name is empty, paraList is empty and para is still the
                // blank SqlParameter, so this produces an empty SqlParameter array.
                paras = paraList.ToArray(para.GetType()) as SqlParameter[];
            }

            object obj = SQLPlus.ExecuteScalar(CommandType.Text, sqlSel, paras);
            int count = 0;
            // A null result becomes an empty string, TryParse then leaves count at 0, and the
            // method returns false.
            int.TryParse(obj + "", out count);
            return (count == 0 ? false : true);
        }
    }
}
