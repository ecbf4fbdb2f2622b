/*
 * Builds and runs SQL queries against the LotteryAward table: it lists awards filtered by name and
 * flag (paged or in full), by a comma-separated ID list, and checks whether an award name is
 * already used. GetCondition produces one shared where clause and parameter array that both
 * filtered GetAwards overloads reuse. The paged overload sends a windowed row query and a matching
 * COUNT query together so the page and the total use the same filter. IsExistAwardName builds its
 * own filter and reads a single count.
 */
using HostControler;
using LogicLayer.Model;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Web;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 奖品
    /// </summary>
    public class DB_LotteryAward : BaseDal
    {
        #region 私有静态方法
        protected static string GetCondition(string name, int flag, out SqlParameter[] paras)
        {
            ArrayList filterFieldList = new ArrayList();
            ArrayList paramArr = new ArrayList();
            SqlParameter param = new SqlParameter();

            if (!string.IsNullOrEmpty(name))
            {
                filterFieldList.Add("Name like '%'+@name+'%'");
                param = new SqlParameter("@name", SqlDbType.NVarChar);
                param.Value = name;
                paramArr.Add(param);
            }
            if (flag != -1)
            {
                filterFieldList.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramArr.Add(param);
            }
            string strWhere = string.Empty;
            paras = null;
            if (filterFieldList.Count > 0)
            {
                strWhere = " where " + string.Join(" and ", filterFieldList.ToArray(typeof(string)) as string[]);
                // At least one filter exists here, so param is the last SqlParameter created and
                // its type gives the element type of the array.
                paras = paramArr.ToArray(param.GetType()) as SqlParameter[];
            }
            return strWhere;
        }
        #endregion

        #region 公共方法
        internal static IList<LotteryAwardInfo> GetAwards(string name, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            //定义条件参数
            SqlParameter[] paras = null;
            //获取查询条件
            string strWhere = GetCondition(name, flag, out paras);
            StringBuilder strSqlList = new StringBuilder("SET NOCOUNT ON;");
            strSqlList.Append("SELECT * FROM (");
            // pageStartIndex is 1-based: pageStartIndex 11 and pageSize 10 take the top 20 rows by
            // newest CreateTime, then keep RowNumber greater than 10, which is rows 11 to 20.
            strSqlList.AppendFormat("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY CreateTime DESC) AS RowNumber,", pageStartIndex + pageSize - 1);
            strSqlList.AppendFormat("* FROM [LotteryAward] {0}) as tmpTable where RowNumber>{1}", strWhere, pageStartIndex - 1);
            // The count reuses the same where clause and parameters, so recordNum is the total
            // matching the filter, not just the page.
            StringBuilder strSqlRecord = new StringBuilder("SET NOCOUNT ON;");
            strSqlRecord.Append("SELECT COUNT(*) AS RecordNum FROM [LotteryAward] ");
            strSqlRecord.Append(strWhere);
            IList<LotteryAwardInfo> list = ExpandDalControl.GetPageList<LotteryAwardInfo>(strSqlList, strSqlRecord, paras, out recordNum);
            return list;
        }

        internal static IList<LotteryAwardInfo> GetAwards(string name, int flag)
        {
            //定义条件参数
            SqlParameter[] paras = null;
            //获取查询条件
            string strWhere = GetCondition(name, flag, out paras);
            StringBuilder strSqlList = new StringBuilder("SET NOCOUNT ON;");
            strSqlList.AppendFormat("SELECT * FROM [LotteryAward] {0} ORDER BY CreateTime DESC", strWhere);
            IList<LotteryAwardInfo> list = ExpandDalControl.GetList<LotteryAwardInfo>(strSqlList, paras);
            return list;
        }

        internal static IList<LotteryAwardInfo> GetAwards(string ids)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            // Both the column value and the list are wrapped in commas, so ID 3 matches only ",3,"
            // and not part of ",13,".
            strSql.Append(" SELECT * FROM LotteryAward WHERE (CHARINDEX(','+CAST(ID AS varchar)+',', @aids, 0) > 0)");
            SqlParameter[] paras ={
                                    new SqlParameter("@aids",SqlDbType.NVarChar)
                                   };
            // An ids value of "3,7" becomes ",3,7,".
            paras[0].Value = string.Format(",{0},", ids);
            IList<LotteryAwardInfo> list = ExpandDalControl.GetList<LotteryAwardInfo>(strSql, paras);
            return list;
        }

        /// <summary>
        /// 检测奖品名称是否被使用
        /// </summary>
        /// <param name="awardId">奖品编号</param>
        /// <param name="awardName">奖品名称</param>
        /// <returns></returns>
        internal static bool IsExistAwardName(int awardId, string awardName)
        {
            StringBuilder strSqlList = new StringBuilder("set nocount on;");
            strSqlList.Append("select count(1) from LotteryAward ");
            ArrayList filterFieldList = new ArrayList();
            ArrayList paramArr = new ArrayList();
            SqlParameter param = new SqlParameter();

            // This filter is always present, so a where clause is always appended and only rows
            // with flag 0 are counted.
            filterFieldList.Add("flag=0");

            // A nonzero awardId excludes that row, so an award's own name does not count as a
            // clash with itself.
            if (awardId != 0)
            {
                filterFieldList.Add("ID<>@awardId ");
                param = new SqlParameter("@awardId", SqlDbType.Int);
                param.Value = awardId;
                paramArr.Add(param);
            }
            if (!string.IsNullOrEmpty(awardName))
            {
                filterFieldList.Add("Name=@awardName ");
                param = new SqlParameter("@awardName", SqlDbType.NVarChar);
                // The name is compared in its HTML-encoded form, so "A&B" is matched as "A&amp;B".
                param.Value = HttpUtility.HtmlEncode(awardName);
                paramArr.Add(param);
            }
            SqlParameter[] paras = null;
            if (filterFieldList.Count > 0)
            {
                string filedStr = string.Join(" and ", filterFieldList.ToArray(typeof(string)) as string[]);
                strSqlList.Append(" where " + filedStr);
                // With awardId 0 and no name, paramArr is empty and paras becomes an empty array.
                paras = paramArr.ToArray(param.GetType()) as SqlParameter[];
            }
            object executeResult = SQLPlus.ExecuteScalar(CommandType.Text, strSqlList, paras);
            int resultNum = 0;
            // Prefixing "" turns a null result into an empty string, so the parse fails, resultNum
            // stays 0 and the method returns false.
            int.TryParse("" + executeResult, out resultNum);
            return (resultNum == 0 ? false : true);
        }
        #endregion
    }
}
