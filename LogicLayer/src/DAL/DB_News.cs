/*
 * Builds SQL queries over the News table and the NewsView view, for paged news listings, a full
 * export and lookups by title. Each filter method keeps two parallel lists: condition strings and
 * the SqlParameters they refer to. It joins the conditions with "and" into one where clause and
 * passes the SQL and the parameter array to ExpandDalControl or SQLPlus. The paged listings build
 * two statements: a ROW_NUMBER subquery that cuts out one page, and a COUNT query over the same
 * where clause that yields recordNum. All members are static and share no state.
 */
using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.DAL
{
    public class DB_News : BaseDal
    {
        /// <summary>
        /// 获取新闻列表
        /// </summary>
        internal static IList<NewsInfo> GetQueryNews(int cid, string title, string content, string url, string file, string type, string start, string end, int display, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // sqlCondition and arrPara grow in step, so every placeholder named in a condition has
            // a matching parameter.
            ArrayList sqlCondition = new ArrayList();
            ArrayList arrPara = new ArrayList();
            // param starts as an empty SqlParameter; its runtime type is later passed to
            // ArrayList.ToArray so the result can be cast to SqlParameter[].
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                // The wildcards are concatenated inside SQL around the parameter, so the user text
                // never enters the statement text and the filter is a substring match on the
                // title.
                sqlCondition.Add("NewsTitle like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(content))
            {
                sqlCondition.Add("NewsContent like '%'+@content+'%'");
                param = new SqlParameter("@content", SqlDbType.NVarChar);
                param.Value = content;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(url))
            {
                sqlCondition.Add("URL like '%'+@url+'%'");
                param = new SqlParameter("@url", SqlDbType.NVarChar);
                param.Value = url;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(file))
            {
                sqlCondition.Add("NewsFile like '%'+@file+'%'");
                param = new SqlParameter("@file", SqlDbType.NVarChar);
                param.Value = file;
                arrPara.Add(param);
            }
            // A cid of -1 means no category filter.
            if (cid != -1)
            {
                sqlCondition.Add("CategoryID=@CategoryID");
                param = new SqlParameter("@CategoryID", SqlDbType.NVarChar);
                param.Value = cid;
                arrPara.Add(param);
            }
            // Unlike the other sentinels, a type of "-1" does not drop the filter: the else branch
            // pins NewsType to the fixed literal "公告". Every call therefore filters on NewsType,
            // and sqlCondition is never empty here.
            if (type != ("-1"))
            {
                sqlCondition.Add("NewsType=@type");
                param = new SqlParameter("@type", SqlDbType.NVarChar);
                param.Value = type;
                arrPara.Add(param);
            }
            else
            {
                sqlCondition.Add("NewsType=@type");
                param = new SqlParameter("@type", SqlDbType.NVarChar);
                param.Value = "公告";
                arrPara.Add(param);
            }
            // Both date bounds are strict: rows created exactly at start or exactly at end are
            // excluded.
            if (!string.IsNullOrEmpty(start))
            {
                sqlCondition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                sqlCondition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                arrPara.Add(param);
            }
            // display and flag use -1 as "any"; any other value must match IsDisplay or NewsFlag
            // exactly.
            if (display != -1)
            {
                sqlCondition.Add("IsDisplay=@display");
                param = new SqlParameter("@display", SqlDbType.Int);
                param.Value = display;
                arrPara.Add(param);
            }
            if (flag != -1)
            {
                sqlCondition.Add("NewsFlag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                arrPara.Add(param);
            }
            SqlParameter[] paras = null;
            string wheres = string.Empty;
            if (sqlCondition.Count != 0)
            {
                // Example: title "abc" with type "-1" yields " where NewsTitle like '%'+@title+'%'
                // and NewsType=@type", with parameters @title and @type in the same order.
                wheres = " where " + string.Join(" and ", sqlCondition.ToArray("".GetType()) as string[]);
                paras = arrPara.ToArray(param.GetType()) as SqlParameter[];
            }
            // SET NOCOUNT ON stops the rows-affected messages from being returned alongside the
            // result.
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            sql.Append("SELECT * FROM (");
            // pageStartIndex is the 1-based row number of the first row on the page. Example:
            // pageStartIndex 11 and pageSize 10 give TOP 20, and RowNumber>10 then keeps rows 11
            // to 20. With pageStartIndex 1 the inner query takes TOP 10 and the outer filter is
            // RowNumber>0.
            sql.Append(String.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY sequence,NewsID desc) AS RowNumber, * FROM News {1}", pageStartIndex + pageSize - 1, wheres));
            sql.Append(String.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));
            StringBuilder countSql = new StringBuilder("SET NOCOUNT ON;");
            // The count reuses the same where clause and parameters, so recordNum is the total
            // number of matches, not the number of rows on this page.
            countSql.Append(String.Format("SELECT COUNT(*) AS RecordNum FROM News {0}", wheres));
            IList<NewsInfo> list = ExpandDalControl.GetPageList<NewsInfo>(sql, countSql, paras, out recordNum);
            return list;
        }

        /// <summary>
        /// 获取新闻列表
        /// </summary>
        internal static IList<NewsInfo> GetQueryNews(string title, string content, string url, string file, string type, string order, string cid, int ctype, string start, string end, int display, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // This overload reads NewsView instead of News. It takes the category id as a string,
            // adds a filter on the Type column through ctype, and lets the caller choose the sort
            // order.
            ArrayList sqlCondition = new ArrayList();
            ArrayList arrPara = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                sqlCondition.Add("NewsTitle like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(content))
            {
                sqlCondition.Add("NewsContent like '%'+@content+'%'");
                param = new SqlParameter("@content", SqlDbType.NVarChar);
                param.Value = content;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(url))
            {
                sqlCondition.Add("URL like '%'+@url+'%'");
                param = new SqlParameter("@url", SqlDbType.NVarChar);
                param.Value = url;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(file))
            {
                sqlCondition.Add("NewsFile like '%'+@file+'%'");
                param = new SqlParameter("@file", SqlDbType.NVarChar);
                param.Value = file;
                arrPara.Add(param);
            }
            // Here the category sentinel is the string "-1" rather than the integer -1.
            if (cid != ("-1"))
            {
                sqlCondition.Add("CategoryID=@CategoryID");
                param = new SqlParameter("@CategoryID", SqlDbType.NVarChar);
                param.Value = cid;
                arrPara.Add(param);
            }
            // A ctype of -1 skips the Type filter; any other value must match Type exactly.
            if (ctype != -1)
            {
                sqlCondition.Add("Type=@Type");
                param = new SqlParameter("@Type", SqlDbType.Int);
                param.Value = ctype;
                arrPara.Add(param);
            }
            if (type != ("-1"))
            {
                // The type filter uses a parameter named @NewsType, which keeps it distinct from
                // the @Type placeholder used for the Type column. As in the other overload, "-1"
                // falls back to the fixed literal.
                sqlCondition.Add("NewsType=@NewsType");
                param = new SqlParameter("@NewsType", SqlDbType.NVarChar);
                param.Value = type;
                arrPara.Add(param);
            }
            else
            {
                sqlCondition.Add("NewsType=@NewsType");
                param = new SqlParameter("@NewsType", SqlDbType.NVarChar);
                param.Value = "公告";
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                sqlCondition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                sqlCondition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                arrPara.Add(param);
            }
            if (display != -1)
            {
                sqlCondition.Add("IsDisplay=@display");
                param = new SqlParameter("@display", SqlDbType.Int);
                param.Value = display;
                arrPara.Add(param);
            }
            if (flag != -1)
            {
                sqlCondition.Add("NewsFlag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                arrPara.Add(param);
            }
            SqlParameter[] paras = null;
            string wheres = string.Empty;
            if (sqlCondition.Count != 0)
            {
                wheres = " where " + string.Join(" and ", sqlCondition.ToArray("".GetType()) as string[]);
                paras = arrPara.ToArray(param.GetType()) as SqlParameter[];
            }
            // order is pasted into the SQL text, not bound as a parameter. It is kept only if it
            // consists entirely of letters, digits, underscores, whitespace, commas and dots;
            // otherwise the default order is used. Example: "CreateDate desc, NewsID" is kept,
            // while "NewsID;x" contains a semicolon and falls back to "sequence,NewsID desc".
            if (string.IsNullOrEmpty(order) || !Regex.IsMatch(order, @"^[\w\s,\.]+$"))
            {
                order = "sequence,NewsID desc";
            }
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            sql.Append("SELECT * FROM (");
            // The format arguments are out of textual order: {0} is the TOP count, {1} the where
            // clause, and {2} the validated order inside OVER.
            sql.Append(String.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY {2}) AS RowNumber, * FROM NewsView {1}", pageStartIndex + pageSize - 1, wheres, order));
            sql.Append(String.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));
            StringBuilder countSql = new StringBuilder("SET NOCOUNT ON;");
            countSql.Append(String.Format("SELECT COUNT(*) AS RecordNum FROM NewsView {0}", wheres));
            IList<NewsInfo> list = ExpandDalControl.GetPageList<NewsInfo>(sql, countSql, paras, out recordNum);
            return list;
        }

        /// <summary>
        /// 导出信息
        /// </summary>
        /// <returns>DataTable</returns>
        internal static DataTable GetNewsForExport(string title, string content, string url, string file, string type, string start, string end, int display, int flag)
        {
            // The export has no paging and no category or ctype filter, and it returns the raw
            // DataTable instead of NewsInfo objects.
            ArrayList sqlCondition = new ArrayList();
            ArrayList arrPara = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                sqlCondition.Add("NewsTitle like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                // The text filters are HTML-encoded before matching, so a search for "a<b" is sent
                // as "a&lt;b".
                param.Value = HttpUtility.HtmlEncode(title);
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(content))
            {
                sqlCondition.Add("NewsContent like '%'+@content+'%'");
                param = new SqlParameter("@content", SqlDbType.NVarChar);
                param.Value = HttpUtility.HtmlEncode(content);
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(url))
            {
                sqlCondition.Add("URL like '%'+@url+'%'");
                param = new SqlParameter("@url", SqlDbType.NVarChar);
                param.Value = HttpUtility.HtmlEncode(url);
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(file))
            {
                sqlCondition.Add("NewsFile like '%'+@file+'%'");
                param = new SqlParameter("@file", SqlDbType.NVarChar);
                param.Value = HttpUtility.HtmlEncode(file);
                arrPara.Add(param);
            }
            // In the export, type "-1" removes the NewsType filter entirely instead of defaulting
            // it. If every filter is empty or -1, sqlCondition stays empty, wheres stays blank,
            // paras remains null, and the whole News table is selected.
            if (type != ("-1"))
            {
                sqlCondition.Add("NewsType=@type");
                param = new SqlParameter("@type", SqlDbType.NVarChar);
                param.Value = HttpUtility.HtmlEncode(type);
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                sqlCondition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                arrPara.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                sqlCondition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                arrPara.Add(param);
            }
            if (display != -1)
            {
                sqlCondition.Add("IsDisplay=@display");
                param = new SqlParameter("@display", SqlDbType.Int);
                param.Value = display;
                arrPara.Add(param);
            }
            if (flag != -1)
            {
                sqlCondition.Add("NewsFlag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                arrPara.Add(param);
            }
            SqlParameter[] paras = null;
            string wheres = string.Empty;
            if (sqlCondition.Count != 0)
            {
                wheres = " where " + string.Join(" and ", sqlCondition.ToArray("".GetType()) as string[]);
                paras = arrPara.ToArray(param.GetType()) as SqlParameter[];
            }
            StringBuilder sql = new StringBuilder("SET NOCOUNT ON;");
            sql.Append(String.Format("SELECT * FROM News {0}", wheres));
            // The statement and the parameter array, possibly null, go to
            // SQLPlus.ExecuteDataTable, whose table is returned unchanged.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sql, paras);
            return dt;
        }

        /// <summary>
        /// 根据新闻标题获取新闻
        /// </summary>
        internal static IList<NewsInfo> GetNewsByTitle(string title)
        {
            // Returns every news row whose title equals the argument exactly and whose NewsFlag is
            // 0; more than one row can match.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from News where NewsFlag=0 and NewsTitle=@NewsTitle");
            // The two-argument SqlParameter constructor infers the parameter type from the string
            // value.
            SqlParameter[] paras = { new SqlParameter("@NewsTitle", title) };
            return ExpandDalControl.GetList<NewsInfo>(strSql, paras);
        }

        /// <summary>
        /// Matches news titles by prefix among rows with newsflag 0. The wildcard is appended after
        /// the parameter, so "abc" matches titles that start with "abc". Any % or _ inside partName
        /// still acts as a LIKE pattern character.
        /// </summary>
        internal static IList<NewsInfo> GetNewsInfoByPartUserName(string partName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from news where newsflag=0 and newsTitle like @partName+'%'");
            SqlParameter[] paras = { new SqlParameter("@partName", partName) };
            return ExpandDalControl.GetList<NewsInfo>(strSql, paras);
        }
    }
}
