/*
 * Builds filtered SQL queries over the Gift table and returns the matches as a paged list, a full
 * DataTable, a distinct type list, a name-existence check or a name-to-ID map. The two GetGifts
 * overloads share GetCondition, which turns the optional filters into one parameterized WHERE
 * clause and its matching parameter array. The remaining methods build their own fixed or small
 * conditions and run them through the SQLPlus helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Collections;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.DAL
{
    public class DB_Gift : BaseDal
    {
        /// <summary>
        /// Each filter is skipped when it holds its "unset" value: null or empty for strings, "-1"
        /// for type, -1 for the numeric bounds and flag. Numeric bounds are inclusive, the
        /// CreateTime bounds are strict. When flag is -1 the clause Flag&lt;&gt;2 is added instead,
        /// so the list is never empty. The result is therefore always a " where ..." string, and
        /// paras is always an array, empty when only Flag&lt;&gt;2 applies.
        /// </summary>
        protected static string GetCondition(string name, string type, int nStart, int nEnd, int pStart, int pEnd, string des, string start, string end, int flag, out SqlParameter[] paras)
        {
            ArrayList lstWhere = new ArrayList();
            ArrayList lstPara = new ArrayList();
            // Starts as a blank parameter so that para.GetType() below still yields SqlParameter
            // when no filter added one.
            SqlParameter para = new SqlParameter();

            if (!string.IsNullOrEmpty(name))
            {
                // The value goes in as @name and the wildcards are joined in SQL, so the text is
                // matched as a substring.
                lstWhere.Add("Name like '%'+@name+'%'");
                para = new SqlParameter("@name", SqlDbType.NVarChar);
                para.Value = name;
                lstPara.Add(para);
            }

            if (type != "-1")
            {
                lstWhere.Add("Type=@type");
                para = new SqlParameter("@type", SqlDbType.NVarChar);
                para.Value = type;
                lstPara.Add(para);
            }

            if (nStart != -1)
            {
                lstWhere.Add("Number>=@nStart");
                para = new SqlParameter("@nStart", SqlDbType.Int);
                para.Value = nStart;
                lstPara.Add(para);
            }

            if (nEnd != -1)
            {
                lstWhere.Add("Number<=@nEnd");
                para = new SqlParameter("@nEnd", SqlDbType.Int);
                para.Value = nEnd;
                lstPara.Add(para);
            }

            if (pStart != -1)
            {
                lstWhere.Add("Point>=@pStart");
                para = new SqlParameter("@pStart", SqlDbType.Int);
                para.Value = pStart;
                lstPara.Add(para);
            }

            if (pEnd != -1)
            {
                lstWhere.Add("Point<=@pEnd");
                para = new SqlParameter("@pEnd", SqlDbType.Int);
                para.Value = pEnd;
                lstPara.Add(para);
            }

            if (!string.IsNullOrEmpty(des))
            {
                lstWhere.Add("Description like '%'+@des+'%'");
                para = new SqlParameter("@des", SqlDbType.NVarChar);
                para.Value = des;
                lstPara.Add(para);
            }

            if (!string.IsNullOrEmpty(start))
            {
                lstWhere.Add("CreateTime>@start");
                // Dates are passed as strings and compared with CreateTime on the database side.
                para = new SqlParameter("@start", SqlDbType.NVarChar);
                para.Value = start;
                lstPara.Add(para);
            }

            if (!string.IsNullOrEmpty(end))
            {
                lstWhere.Add("CreateTime<@end");
                para = new SqlParameter("@end", SqlDbType.NVarChar);
                para.Value = end;
                lstPara.Add(para);
            }

            if (flag != -1)
            {
                lstWhere.Add("Flag=@flag");
                para = new SqlParameter("@flag", SqlDbType.Int);
                para.Value = flag;
                lstPara.Add(para);
            }
            else
            {
                lstWhere.Add("Flag<>2");
            }

            string sWhere = string.Empty;
            paras = null;
            if (lstWhere.Count != 0)
            {
                sWhere = " where " + string.Join(" and ", lstWhere.ToArray(typeof(string)) as string[]);
                // Parameters were added in the same order as their clauses, one per clause except
                // Flag<>2.
                paras = lstPara.ToArray(para.GetType()) as SqlParameter[];
            }
            return sWhere;
        }

        /// <summary>
        /// pageStartIndex is 1-based. The inner query takes the first pageStartIndex+pageSize-1
        /// matching rows, numbered by newest CreateTime, and the outer one keeps the rows numbered
        /// above pageStartIndex-1. For example, start 11 and size 10 gives TOP 20 and
        /// RowNumber&gt;10, so rows 11 to 20. The count query reuses the same WHERE clause and
        /// parameters, so recordNum counts every match, not just the page.
        /// </summary>
        internal static IList<GiftInfo> GetGifts(string name, string type, int nStart, int nEnd, int pStart, int pEnd, string des, string start, string end, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            SqlParameter[] param = null;
            string sWhere = DB_Gift.GetCondition(name, type, nStart, nEnd, pStart, pEnd, des, start, end, flag, out param);
            StringBuilder sql1 = new StringBuilder("SET NOCOUNT ON;");
            sql1.Append("SELECT * FROM (");
            sql1.AppendFormat("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY CreateTime DESC) AS RowNumber,", pageStartIndex + pageSize - 1);
            sql1.AppendFormat("* FROM Gift {0}) as tmpTable where RowNumber>{1}", sWhere, pageStartIndex - 1);
            StringBuilder sql2 = new StringBuilder("SET NOCOUNT ON;");
            sql2.Append("SELECT COUNT(*) AS RecordNum FROM Gift ");
            sql2.Append(sWhere);
            IList<GiftInfo> iListGifts = HostControler.ExpandDalControl.GetPageList<GiftInfo>(sql1, sql2, param, out recordNum);
            return iListGifts;
        }

        /// <summary>
        /// Returns all matches, newest first, with no paging.
        /// </summary>
        internal static DataTable GetGifts(string name, string type, int nStart, int nEnd, int pStart, int pEnd, string des, string start, string end, int flag)
        {
            SqlParameter[] param = null;
            // Text filters are HTML-encoded before matching, so for example a "&" in a name is
            // searched as "&amp;". Encoding leaves "-1" unchanged, so the type sentinel still
            // works.
            string sWhere = DB_Gift.GetCondition(HttpUtility.HtmlEncode(name), HttpUtility.HtmlEncode(type), nStart, nEnd, pStart, pEnd, HttpUtility.HtmlEncode(des), start, end, flag, out param);
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            sql.AppendFormat("SELECT * FROM Gift {0} ORDER BY CreateTime DESC", sWhere);
            DataTable dtGifts = SQLPlus.ExecuteDataTable(CommandType.Text, sql, param);
            return dtGifts;
        }

        //获取礼品类型
        internal static DataTable GetGiftTypes()
        {
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            // Only gifts with Flag 0 or 1 contribute types.
            sql.Append("SELECT DISTINCT [Type] FROM Gift WHERE (Flag IN (0, 1))");
            DataTable dtGiftType = SQLPlus.ExecuteDataTable(CommandType.Text, sql);
            return dtGiftType;
        }

        //根据礼品名称判断是否存在
        internal static bool IsExistGiftName(int gId, string gName)
        {
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            sql.Append("SELECT COUNT(*) FROM Gift ");
            ArrayList lstWhere = new ArrayList();
            ArrayList lstPara = new ArrayList();
            SqlParameter para = new SqlParameter();
            lstWhere.Add("Flag IN (0, 1)");
            // A nonzero gId leaves that row out of the count, so a gift's own record does not
            // count as a clash with its current name.
            if (gId != 0)
            {
                lstWhere.Add("ID<>@gId");
                para = new SqlParameter("@gId", SqlDbType.Int);
                para.Value = gId;
                lstPara.Add(para);
            }
            // With an empty gName no name filter is added, and any gift with Flag 0 or 1 (other
            // than gId) makes the result true.
            if (!string.IsNullOrEmpty(gName))
            {
                lstWhere.Add("[Name]=@gName");
                para = new SqlParameter("@gName", SqlDbType.NVarChar);
                // The name is encoded the same way as in the DataTable search, so it is compared
                // with the encoded form.
                para.Value = HttpUtility.HtmlEncode(gName);
                lstPara.Add(para);
            }

            SqlParameter[] param = null;
            if (lstWhere.Count != 0)
            {
                string sWhere = string.Join(" and ", lstWhere.ToArray(typeof(string)) as string[]);
                sql.Append(" where " + sWhere);
                param = lstPara.ToArray(para.GetType()) as SqlParameter[];
            }
            object o = HostControler.SQLPlus.ExecuteScalar(CommandType.Text, sql, param);
            int count = 0;
            // Appending "" turns a null or DBNull result into text that fails to parse, which
            // leaves count at 0 and the result false.
            int.TryParse(o + "", out count);
            return (count == 0) ? false : true;
        }

        internal static Dictionary<string, int> GetGiftDic()
        {
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            // Only Flag 0 gifts are included, which is narrower than the 0-or-1 set used by the
            // other queries.
            sql.Append("SELECT ID, Name FROM Gift WHERE (Flag = 0)");
            DataTable dtGifts = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, sql);
            Dictionary<string, int> dicStudentId = new Dictionary<string, int>();
            DataRow drGift = null;
            for (int i = 0; i < dtGifts.Rows.Count; i++)
            {
                drGift = dtGifts.Rows[i];
                // When two rows share a name, the first one read keeps its ID and later ones are
                // ignored. No ORDER BY is given, so which ID survives depends on the row order
                // returned.
                if (!dicStudentId.ContainsKey(drGift["Name"] + ""))
                {
                    dicStudentId.Add(drGift["Name"] + "", Convert.ToInt32(drGift["ID"]));
                }
            }
            return (dicStudentId);
        }

    }
}
