/*
 * Reads and writes a SQL Server document library: Book and Book_Temp rows, keywords,
 * recommendations, comments, favourites, bookmarks, downloads, category trees, scores and payment
 * order rows. Every method is static and builds its SQL as text, so the only state shared between
 * calls is the three column-list strings at the end, which the Book page queries splice into their
 * outer SELECT. Most listings follow one path: filter fragments are collected in an ArrayList and
 * joined with " and ". The bare condition then either goes to ExpandDalControl.PageProc, or is
 * prefixed with " where " and used in a ROW_NUMBER window query plus a COUNT query, both handed to
 * ExpandDalControl.GetPageList, which fills the out record count. Integer filters take -1 to mean
 * no filter, and several listings hide rows whose flag is 1, the value the delete methods write.
 * Writes go through SQLPlus, either as one command or as statements paired index by index with
 * parameter arrays for RunSqlByTransation2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using LogicLayer.Model;
using System.Text;
using System.Collections;
using System.Data;
using HostControler;

namespace LogicLayer.DAL
{
    /// <summary>
    /// Holds no instance data; every member is static and is reached through the class name. The
    /// three column-list strings at the bottom are the only fields, and no method here reassigns
    /// them.
    /// </summary>
    public class DB_FlexPaper : BaseDal
    {
        #region 文件管理
        #region 删除


        /// <summary>
        /// 删除一个文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool DelFlexPaper(int id)
        {
            // The row is kept and marked with flag 1 rather than removed, so it can still be read
            // by id while the listings that filter with flag<>1 stop returning it.
            string[] sqlarr = { "update Book set flag=1  where ID=@id;" };
            List<SqlParameter[]> paramlist = new List<SqlParameter[]>();
            // RunSqlByTransation2 receives statements and parameter arrays as two lists, so this
            // one array belongs to sqlarr[0] by position; a second statement would need a second
            // array at the same index. The size 4 is the byte width of a SQL int.
            SqlParameter[] idparam =
				{
					new SqlParameter("@id", SqlDbType.Int,4),
				};
            idparam[0].Value = id;
            paramlist.Add(idparam);
            // No row count is inspected here; the boolean is whatever the transaction runner
            // reports for the one statement.
            bool flag = SQLPlus.RunSqlByTransation2(sqlarr, paramlist);
            return flag;
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// 实现对表中的数据的分页显示
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="where">sql条件,例如"where id>10"</param>
        /// <param name="order">排序,例如"id desc"</param>
        /// <param name="pageStartIndex">页的开始个数</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <param name="recordNum">返回的总记录数</param>
        /// <returns>查到的记录集</returns>

        public static DataTable GetDataTable(string tablename, string where, string order, int pageStartIndex, int pageSize, out int recordNum)
        {

            // No parameters reach the database: paramarr stays null, so any value inside where
            // must already be literal SQL text and callers are responsible for quoting it.
            SqlParameter[] paramarr = null;
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();

            #region 取出查询的记录集的总数
            // SET NOCOUNT ON suppresses the rows-affected messages so the reader only sees the
            // result set of the SELECT that follows.
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            // pageStartIndex is a 1-based row position, not a page number: with pageStartIndex 21
            // and pageSize 10, TOP takes 30 numbered rows and the outer filter below keeps
            // RowNumber 21 to 30. For the view BookGroupMulubookView the caller's order is ignored
            // and rows are numbered by id desc.
            pagesql.AppendFormat("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY {1}) AS RowNumber,", pageStartIndex + pageSize - 1, tablename == "BookGroupMulubookView" ? "id desc" : order);

            // where is placed straight after the table name, so it must be empty or carry its own
            // WHERE keyword, such as "where id>10"; the same text is reused in the count query so
            // the page and the total describe the same rows.
            pagesql.AppendFormat("* FROM {2} {0}) as tmpTable where RowNumber>{1}", where, pageStartIndex - 1, tablename);

            // The count runs as a separate statement over the whole filtered table; GetPageList
            // receives both statements and hands the total back through recordNum.
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.AppendFormat("SELECT COUNT(*) AS RecordNum FROM {0} ", tablename);
            recordsql.Append(where);

            //取出记录集
            DataTable dt = ExpandDalControl.GetPageList(pagesql, recordsql, paramarr, out recordNum);

            return dt;
            #endregion

        }

        /// <summary>
        /// 只保留id列表中的数字、逗号、负号和空格
        /// </summary>
        /// <param name="idlist">id列表</param>
        /// <returns></returns>
        private static string ToIdList(string idlist)
        {
            // Null or empty input is returned as is. Every character other than a digit, comma,
            // minus sign or space is dropped without leaving a gap, so "1, 2;3x" becomes "1, 23":
            // the semicolon and x go and 2 and 3 join into one number. Callers splice the result
            // straight between IN parentheses, so the list must keep at least one number or the
            // statement reads IN () and SQL Server rejects it.
            if (string.IsNullOrEmpty(idlist))
                return idlist;
            StringBuilder result = new StringBuilder();
            foreach (char ch in idlist)
            {
                if ((ch >= '0' && ch <= '9') || ch == ',' || ch == '-' || ch == ' ')
                    result.Append(ch);
            }
            return result.ToString();
        }
        #endregion
        #region 读取相关

        /// <summary>
        /// 删除推荐
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool DelBookRecommend(string id)
        {
            // id is a comma-separated list such as "3,7,12"; after ToIdList it sits inside IN
            // (...), so one call removes every listed BookRecommend row in a single statement.
            // This is a hard delete, unlike the flag write used for Book.
            id = ToIdList(id);
            StringBuilder sql = new StringBuilder();
            sql.Append("delete BookRecommend where id in (" + id + ")");
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            // True only when ExecuteNonQuery returns a count above zero, i.e. at least one listed
            // id matched a row.
            return flag > 0;
        }
        /// <summary>
        /// type chooses both the column and the value: 1 writes type='1', 2 writes flag='2', -2
        /// resets flag to 0 and -1 resets type to 0. The quoted numbers rely on SQL Server
        /// converting them to the column types. For any other type the builder stays empty and that
        /// empty text is what reaches ExecuteNonQuery.
        /// </summary>
        internal static bool PassBookKeyWords(string id, int type)
        {
            id = ToIdList(id);
            StringBuilder sql = new StringBuilder();
            if (type == 1)
                sql.Append("Update BookKeyWords set type='" + type + "' where id in (" + id + ")");
            else if (type == 2)
                sql.Append("Update BookKeyWords set flag='" + type + "' where id in (" + id + ")");
            else if (type == -2)
                sql.Append("Update BookKeyWords set flag='0' where id in (" + id + ")");
            else if (type == -1)
                sql.Append("Update BookKeyWords set type='0' where id in (" + id + ")");

            // The same statement updates every id in the list, so the result is true as soon as
            // one of them exists.
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }


        /// <summary>
        /// 删除推荐
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool DelBookRecommendByDocID(string id)
        {
            // Same as DelBookRecommend but matched on docid, so every recommendation row of each
            // listed document goes, however many rows a document has.
            id = ToIdList(id);
            StringBuilder sql = new StringBuilder();
            sql.Append("delete BookRecommend where docid in (" + id + ")");
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }

        /// <summary>
        /// 删除关键词
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool DelBookKeyWords(string id)
        {
            // Hard delete of the listed BookKeyWords rows; there is no flag-based variant for
            // keywords in this class.
            id = ToIdList(id);
            StringBuilder sql = new StringBuilder();
            sql.Append("delete BookKeyWords where id in (" + id + ")");
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }
        /// <summary>
        /// 审核关键词
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool PassBookKeyWords(string id)
        {
            // Writes the same value as PassBookKeyWords(id, -2): flag becomes 0 for each listed
            // keyword.
            id = ToIdList(id);
            StringBuilder sql = new StringBuilder();
            sql.Append("Update BookKeyWords set flag=0 where id in (" + id + ")");
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }

        /// <summary>
        /// 处理文件
        /// </summary>
        /// <param name="idlist"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static bool DealFlexPaper(string idlist, int type)
        {
            // type picks table and target flag: 0 sets Book_Temp flag 0 and stamps CreateDate with
            // getdate(), 1 sets Book flag 1, 11 sets Book_Temp flag 1, and 2 sets Book_Temp flag 2
            // with a fresh CreateDate. Only type 1 works on Book; the other three work on
            // Book_Temp. Any other type leaves the builder empty.
            idlist = ToIdList(idlist);
            StringBuilder sql = new StringBuilder();
            if (type == 0)//还原
                sql.AppendFormat("update Book_Temp set flag=0,CreateDate = getdate() where ID in ({0})", idlist);
            else if (type == 1)//删除,不推荐
                sql.Append("update Book set flag=1 where ID in (" + idlist + ")");
            else if (type == 11)//彻底删除
                sql.Append("update Book_Temp  set flag=1 where ID in (" + idlist + ")");
            else if (type == 2)  //上架
                sql.Append("update Book_Temp set flag=2,CreateDate = getdate() where ID in (" + idlist + ")");
            // The result is true when at least one listed row changed; a list whose ids all miss
            // gives false.
            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }
        internal static bool DealFlexPaperCategory(string idlist, int cid)
        {
            // Moves every listed Book row to category cid. cid is an int, so its text holds only
            // digits and an optional minus sign, and the surrounding quotes are turned back into a
            // number by SQL Server. Only CID changes; NodeCode and CategoryTitle on the row are
            // left as they were.
            idlist = ToIdList(idlist);
            StringBuilder sql = new StringBuilder();
            sql.Append("update Book set CID='" + cid.ToString() + "' where ID in (" + idlist + ")");


            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }
        internal static bool DealBookComment(string idlist, int type)
        {
            // Works on UserMessage: type 0 sets flag 0 on the listed rows, type 1 deletes them
            // outright, and other values leave the command empty.
            idlist = ToIdList(idlist);
            StringBuilder sql = new StringBuilder();
            if (type == 0)//通过
                sql.Append("update UserMessage set flag=0 where ID in (" + idlist + ")");
            else if (type == 1)//删除
                sql.Append("delete UserMessage where ID in (" + idlist + ")");


            int flag = SQLPlus.ExecuteNonQuery(CommandType.Text, sql);
            return flag > 0;
        }
        /// <summary>
        /// Builds an AND-joined filter over Book and hands it to ExpandDalControl.PageProc together
        /// with the table, column list, key column, order ' ID ' and the paging values. Integer
        /// filters are skipped at -1 and text filters when null or empty. The flag block always
        /// adds a condition, so the filter is never empty here.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetFlexPapers_Convert(string title, string nodecode, string start, string end, int status, int cid, int uid, int flag,int isonline, int pageStartIndex, int pageSize, out int recordNum)
        {
            StringBuilder pagesql = new StringBuilder("set nocount on;");
            pagesql.Append("select * from Book ");
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            // param starts as a throwaway instance so that param.GetType() further down always
            // yields SqlParameter for ArrayList.ToArray, even when no real parameter was created;
            // a null here would throw at that call.
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                // Title matches anywhere in the column (a % on both sides), while nodecode below
                // matches only as a prefix, which selects a category code and every longer code
                // that starts with it.
                condition.Add("Title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(start))
            {
                // Single quotes inside the date text are doubled so the value stays inside its
                // literal. Both bounds are strict, so a row stamped exactly at start or exactly at
                // end is left out.
                condition.Add("CreateDate>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<'" + end.Replace("'", "''") + "'");
            }
            if (isonline != -1)
            {
                // isonline, uid and cid are spliced as numbers; int.ToString can only give digits
                // and a minus sign, so no quoting is needed.
                condition.Add("isonline=" + isonline.ToString());
            }

            if (uid != -1)
            {
                condition.Add("userID=" + uid.ToString());

            }
            if (cid != -1)
            {
                condition.Add("cid=" + cid.ToString());

            }
            // status uses composite codes: 20 is Status 0, 9 or 10 while offline; 30 is Status 9
            // or 10 and 40 is Status 0 or 5, both excluding FileType 6 and 7; 50 is Status 1 or
            // online; 60 is Status 4, or Status 0 with FileType 6 or 7; 70 is FileType 6 or 7
            // alone. Any other value is an exact match, so 4 gives Status=4.
            if (status != -1)
            {
                if (status == 20)
                {
                    // Each OR group is wrapped in parentheses so that it stays grouped once the
                    // conditions are joined with AND.
                    condition.Add("((Status=0   or Status = 9 or Status = 10) and isonline = 0 )");
                }
                else if (status == 30)  //等待处理转换文件
                {
                    condition.Add("(Status = 9 or Status = 10) and FileType not in (6,7)");
                }
                else if (status == 40)  //待处理
                {
                    condition.Add("(Status = 0 or Status = 5) and FileType not in (6,7)");

                }
                else if (status == 50)  //审核中
                {
                    condition.Add("(Status = 1 or isonline = 1) ");
                }
                else if (status == 60)
                {
                    condition.Add("((Status = 4) or ( Status=0 and FileType  in (6,7) )) ");
                }
                else if (status == 70)
                {
                    condition.Add(" FileType  in (6,7)  ");
                }
                else
                {
                    condition.Add("Status=" + status.ToString());

                }
            }
            // flag 10 matches flag 0 or -2. Any other value except 1 is an exact match with a
            // redundant flag<>1 next to it, 1 asks for the flag-1 rows themselves, and -1 adds
            // flag<>1 so rows marked deleted stay hidden by default.
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=" + flag.ToString() + " and flag<> 1 ");
                else
                    condition.Add("Flag=" + flag.ToString());
            }
            else
            {
                condition.Add("flag<> 1 ");
            }


            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            // strwhere gets three leading spaces and no WHERE keyword; it goes to PageProc as a
            // bare condition, unlike the methods below that write their own SELECT and prepend '
            // where ' themselves.
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.FlexPaperInfo> flexpaperlist = new List<LogicLayer.Model.FlexPaperInfo>();
            // recordNum is passed through to the caller from PageProc; the second out value lands
            // in ss and is not returned.
            flexpaperlist = ExpandDalControl.PageProc<FlexPaperInfo>("Book", "*", "ID", strwhere, " ID ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;
        }

        /// <summary>
        /// 实现对表Book中的数据的分页显示
        /// </summary>
        /// <param name="where">sql条件,例如"title>'title2'"</param>
        /// <param name="pageStartIndex">页码</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <param name="recordNum">返回的总记录数</param>
        /// <returns>查到的记录集</returns>

        internal static IList<LogicLayer.Model.FlexPaperInfo> GetFlexPapers(string where, int folderID, string title, string username, string nodecode, string start, string end, int status, int cid, int uid, int flag, int isonline, int pageStartIndex, int pageSize, out int recordNum)
        {

            // Writes its own window query instead of PageProc: it filters Book_Temp or Book,
            // numbers the matching rows, keeps one page of ids and joins them back to the table to
            // read the book_sqldesc columns. pageStartIndex arrives as a page number and is turned
            // into a row position further down. The status argument picks the sort order here and
            // is not a filter.
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(username))
            {
                // UserName is an exact match, not a LIKE, so "ann" does not find "anna".
                condition.Add("UserName = '" + SQLPlus.ToSqlValueString(username) + "'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<'" + end.Replace("'", "''") + "'");
            }
            if (folderID != -1)
            {
                // folderID limits results to one BookShareFolderID; -1 removes that limit.
                condition.Add("BookShareFolderID=" + folderID.ToString());
            }
            if (isonline != -1)
            {
                condition.Add("isonline=" + isonline.ToString());
            }

            if (uid != -1)
            {
                condition.Add("userID=" + uid.ToString());

            }
            if (cid != -1)
            {
                condition.Add("cid=" + cid.ToString());

            }

            // flag 5 selects flag 0 rows that are offline with Status 0, 1, 9 or 10, or that are
            // online; flag 6 selects flag 0 rows that are offline with Status 2. flag 10 and the
            // exact match behave as in GetFlexPapers_Convert, except that no flag<>1 is added, and
            // -1 hides flag 1.
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag == 5)
                    condition.Add("(Flag=0 and  (((Status=0 or Status = 9 or Status = 10 or status = 1) and isonline = 0   ) or isonline = 1)) ");
                else if (flag == 6)
                    condition.Add("(Flag=0 and  (Status=2) and isonline = 0   ) ");
                else
                    condition.Add("Flag=" + flag.ToString());
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            // Book_Temp is the default source and only flag 0 or 4 reads Book. So flag 5 lists
            // Book_Temp rows while flag 0 lists Book rows, even though both conditions test flag
            // 0.
            string tablename = "Book_Temp";
            if (flag == 0 || flag == 4) tablename = "Book";

            #region 取出查询的记录集的总数
            // The flag block always adds a condition, so strwhere is never shorter than two
            // characters here and the WHERE keyword is always written.
            if (strwhere.Length > 1)
                strwhere = " where " + strwhere;

            // where is appended only when it is longer than five characters, so a short fragment
            // such as "id>1" (four characters) is silently ignored. A longer one is raw SQL
            // without its own WHERE and is ANDed after the built conditions.
            if (where.Length > 5)
            {
                if (strwhere.Length > 1)
                    strwhere = strwhere + " and " + where;
                else
                    strwhere = " where " + where;
            }
            // status 2 sorts by DownLoadCount and 3 by ReadCount, both descending; any other value
            // sorts by newest ID first.
            string strorder = " ID desc ";
            if (status == 2)
                strorder = " DownLoadCount desc ";
            if (status == 3)
                strorder = " ReadCount desc ";
            // Page number to first row: page 3 with pageSize 20 gives 41, so TOP takes 60 numbered
            // rows and the filter RowNumber>40 keeps rows 41 to 60. Page 1 gives 1, which is also
            // what switches the count on below.
            pageStartIndex = (pageStartIndex - 1) * pageSize + 1;
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            // The parentheses form is for a tablename holding a SELECT; with Book or Book_Temp the
            // plain form below is the one written.
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select " + book_sqldesc + "  from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                // The inner query yields only ids, and the join on a.ID = b.ID reads the wide
                // column list just for the rows of this page. b.[ID] is qualified in book_sqldesc
                // because both sides of this join expose an ID column.
                pagesql.Append("select " + book_sqldesc + "  from " + tablename + " as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, strorder, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            // The total is counted only for the first page; later pages send select 0 instead, so
            // the count of matching rows arrives with page 1 and callers need to keep it from that
            // call.
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
            // null is passed for the parameters because every value in this method was spliced
            // into the SQL text.
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, null, out recordNum);

            return retList;
            #endregion


        }
        /// <summary>
        /// Lists BookKeyWords through PageProc, newest ID first. title is a contains match on Name,
        /// flag is an exact match unless -1, and the dates bound CreateTime strictly on both ends.
        /// </summary>
        internal static IList<LogicLayer.Model.BookKeyWordsInfo> GetBookKeywords(string title, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            StringBuilder pagesql = new StringBuilder("set nocount on;");
            pagesql.Append("select * from BookKeyWords ");
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Name like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (flag != -1)
            {
                // No flag value is hidden by default here, unlike the Book listings: -1 returns
                // keywords of every flag.
                condition.Add("flag=" + flag.ToString());
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateTime>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateTime<'" + end.Replace("'", "''") + "'");
            }


            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }



            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.BookKeyWordsInfo> flexpaperlist = new List<LogicLayer.Model.BookKeyWordsInfo>();
            flexpaperlist = ExpandDalControl.PageProc<BookKeyWordsInfo>("BookKeyWords", "*", "ID", strwhere, " ID desc ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;
        }
        /// <summary>
        /// Lists BookRecommendView rows newest ID first. type filters the Sequence column as a
        /// quoted number, nodecode is a prefix match and the dates bound CreateTime strictly.
        /// </summary>
        internal static IList<LogicLayer.Model.BookRecommendViewInfo> GetBookRecommend(int type, string nodecode, string title, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (type != -1)
            {
                // type is an int, so the quoted text holds only digits and a sign; SQL Server
                // converts it for the comparison with Sequence.
                condition.Add("Sequence ='" + type.ToString() + "'");

            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateTime>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateTime<'" + end.Replace("'", "''") + "'");
            }



            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }



            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.BookRecommendViewInfo> flexpaperlist = new List<LogicLayer.Model.BookRecommendViewInfo>();
            flexpaperlist = ExpandDalControl.PageProc<BookRecommendViewInfo>("BookRecommendView", "*", "ID", strwhere, " ID desc ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;
        }
        /// <summary>
        /// Lists BlackWords newest ID first. The only filter is a contains match on Name; with an
        /// empty title strwhere stays empty and PageProc receives no condition at all.
        /// </summary>
        internal static IList<LogicLayer.Model.BlackWordsInfo> GetBlackWords(string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();


            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Name like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.BlackWordsInfo> flexpaperlist = new List<LogicLayer.Model.BlackWordsInfo>();
            flexpaperlist = ExpandDalControl.PageProc<BlackWordsInfo>("BlackWords", "*", "ID", strwhere, " ID desc ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;

        }
        /// <summary>
        /// Same shape as GetBlackWords over IPBarred: title is matched anywhere inside the IP
        /// column, so "10.0" finds every stored address containing that text.
        /// </summary>
        internal static IList<LogicLayer.Model.IPBarredInfo> GetIPBarred(string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();


            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("IP like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.IPBarredInfo> flexpaperlist = new List<LogicLayer.Model.IPBarredInfo>();
            flexpaperlist = ExpandDalControl.PageProc<IPBarredInfo>("IPBarred", "*", "ID", strwhere, " ID desc ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;

        }
        /// <summary>
        /// The caller's where goes to PageProc as the complete condition, so its format has to
        /// match what the other PageProc callers pass: a bare condition without WHERE. Users are
        /// sorted by bookcount descending.
        /// </summary>
        internal static IList<LogicLayer.Model.UsersInfo> GetUsersInfo(string @where, int pageStartIndex, int pageSize, out int recordNum)
        {
            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.UsersInfo> flexpaperlist = new List<LogicLayer.Model.UsersInfo>();
            flexpaperlist = ExpandDalControl.PageProc<UsersInfo>("Users", "*", "ID", @where, " bookcount desc ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;

        }
        /// <summary>
        /// The folder condition is always added, so strwhere is never empty; rows come from
        /// BookShareFolderUserGroupView sorted by UserGroupName ascending.
        /// </summary>
        internal static IList<LogicLayer.Model.BookShareFolderUserGroupInfo> GetBookShareFolderUserGroupInfo(int BookShareFolderID, string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();

            // The folder id is an int quoted as text; SQL Server converts it back for the
            // comparison with ShareFolderID.
            condition.Add("ShareFolderID = '" + BookShareFolderID.ToString() + "'");
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("UserGroupName like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.BookShareFolderUserGroupInfo> flexpaperlist = new List<LogicLayer.Model.BookShareFolderUserGroupInfo>();
            flexpaperlist = ExpandDalControl.PageProc<BookShareFolderUserGroupInfo>("BookShareFolderUserGroupView", "*", "ID", strwhere, " UserGroupName ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;

        }
        /// <summary>
        /// groupid and muluid are each optional (-1 skips them). order comes from the caller and is
        /// handed to PageProc as is, so it must be a valid ORDER BY list for BookGroupMulubookView.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetBookGroupMuluBookInfo(int groupid, int muluid, string title, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (groupid != -1)
                condition.Add("groupid = '" + groupid.ToString() + "'");
            if (muluid != -1)
                condition.Add("muluid = '" + muluid.ToString() + "'");

            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.FlexPaperInfo> flexpaperlist = new List<LogicLayer.Model.FlexPaperInfo>();
            flexpaperlist = ExpandDalControl.PageProc<FlexPaperInfo>("BookGroupMulubookView", "*", "ID", strwhere, order, 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;

        }
        /// <summary>
        /// Writes its own window query over BookGroupView, with the tag terms sent as real
        /// parameters. pageStartIndex is a row position here, as in GetDataTable: 11 with pageSize
        /// 10 selects rows 11 to 20. The total is counted on every call.
        /// </summary>
        internal static IList<LogicLayer.Model.BookGroupInfo> GetSearchBookGroupInfo(int cid, int userid, int flag, string nodecode, string tag, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (cid != -1)
                condition.Add("cid = '" + cid.ToString() + "'");
            if (userid != -1)
                condition.Add("userid = '" + userid.ToString() + "'");
            if (flag != -1)
            {
                // flag -3 is a special code that selects IsTop 1 rows with flag 0; any other value
                // except -1 is an exact match on flag.
                if (flag == -3)
                {
                    condition.Add("IsTop = 1 and flag=0");
                }
                else
                    condition.Add("flag = '" + flag.ToString() + "'");

            }

            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(tag))
            {
                // Each comma-separated tag becomes its own parameter @tag0, @tag1 and so on,
                // matched anywhere in tag or in Name, and all tests are ORed inside one
                // parenthesised block. For "math,art" the block holds four LIKE tests with @tag0 =
                // "math" and @tag1 = "art". An empty entry, as in "math,,art", becomes a pattern
                // of two wildcards that matches every non-null value.
                string[] arr = tag.Split(',');
                string temp = "( ";
                for (int i = 0; i < arr.Length; i++)
                {
                    string s = arr[i];
                    temp += "  tag like '%'+ @tag" + i + " +'%'  or  Name like '%'+ @tag" + i + " +'%'  ";
                    param = new SqlParameter("@tag" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                    // OR is written only between terms, never after the last one, so the block
                    // always closes cleanly before " )".
                    if (i < arr.Length - 1)
                        temp += "OR";
                }
                temp += " )";
                condition.Add(temp);
            }



            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }


            // ' where ' is prepended only when at least one condition exists, so with no filters
            // the query numbers the whole view.
            if (strwhere.Length > 0)
                strwhere = " where " + strwhere;

            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            string tablename = "BookGroupView";
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select b.* from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select b.* from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM {1} {0}", strwhere, tablename));
            // The parameter array is passed on because the tag terms are real parameters;
            // GetPageList receives it alongside both the page statement and the count statement,
            // and both texts use the same @tagN names.
            IList<LogicLayer.Model.BookGroupInfo> retList = ExpandDalControl.GetPageList<BookGroupInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion

        }
        /// <summary>
        /// Same query as GetSearchBookGroupInfo with two differences: title adds a contains match
        /// on Name, and each tag term is tested against the tag column only, not against Name.
        /// </summary>
        internal static IList<LogicLayer.Model.BookGroupInfo> GetBookGroupInfo(int cid, int userid, int flag, string nodecode, string title, string tag, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (cid != -1)
                condition.Add("cid = '" + cid.ToString() + "'");
            if (userid != -1)
                condition.Add("userid = '" + userid.ToString() + "'");
            if (flag != -1)
            {
                if (flag == -3)
                {
                    condition.Add("IsTop = 1 and flag=0");
                }
                else
                    condition.Add("flag = '" + flag.ToString() + "'");

            }

            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Name like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(tag))
            {
                string[] arr = tag.Split(',');
                string temp = "( ";
                for (int i = 0; i < arr.Length; i++)
                {
                    string s = arr[i];
                    temp += "  tag like '%'+ @tag" + i + " +'%'   ";
                    param = new SqlParameter("@tag" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                    if (i < arr.Length - 1)
                        temp += "OR";
                }
                temp += " )";
                condition.Add(temp);
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // Testing against string.Empty works because strwhere is either empty or starts with
            // the three spaces added by the join line.
            if (strwhere != string.Empty)
                strwhere = " where " + strwhere;
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            string tablename = "BookGroupView";
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select b.* from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select b.* from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.BookGroupInfo> retList = ExpandDalControl.GetPageList<BookGroupInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion

        }
        /// <summary>
        /// where is glued directly in front of "and UserGroupID = ..." with no space added, so it
        /// must be a non-empty condition that ends in whitespace, such as "flag=0 "; an empty where
        /// leaves the text starting with "and". Results come from BookUserGroupUserView sorted by
        /// UserName.
        /// </summary>
        internal static IList<LogicLayer.Model.BookUserGroupUserInfo> GetBookUserGroupUserInfo(int userGroupID, string title, string where, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();

            condition.Add(where + "and UserGroupID = '" + userGroupID.ToString() + "'");
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("UserName like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.BookUserGroupUserInfo> flexpaperlist = new List<LogicLayer.Model.BookUserGroupUserInfo>();
            flexpaperlist = ExpandDalControl.PageProc<BookUserGroupUserInfo>("BookUserGroupUserView", "*", "ID", strwhere, " UserName ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;
        }
        /// <summary>
        /// Always restricts to Flag 0 levels, adds an optional contains match on Name, and sorts by
        /// VipLevel ascending, so the condition list is never empty.
        /// </summary>
        internal static IList<LogicLayer.Model.UsersLevelInfo> GetUserLevelInfo(string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();

            condition.Add("Flag=0 ");

            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Name like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            int pagecount = 0;
            int ss;
            IList<LogicLayer.Model.UsersLevelInfo> flexpaperlist = new List<LogicLayer.Model.UsersLevelInfo>();
            flexpaperlist = ExpandDalControl.PageProc<UsersLevelInfo>("UsersLevel", "*", "ID", strwhere, " VipLevel ", 2, pagecount, pageSize, pageStartIndex, out recordNum, out ss);

            return flexpaperlist;
        }
        /// <summary>
        /// 实现对表Book中的数据的分页显示
        /// </summary>
        /// <param name="where">sql条件,例如"title>'title2'"</param>
        /// <param name="pageStartIndex">页码</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <param name="recordNum">返回的总记录数</param>
        /// <returns>查到的记录集</returns>

        internal static IList<LogicLayer.Model.FlexPaperInfo> GetYueduFlexPapers(string where, string order, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int isonline, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Book listing that puts the caller's where first and the built conditions after it,
            // numbers the rows by the caller's order and reads book_sqllist, which trims
            // Description and blanks FilePath. pageStartIndex is a page number here.
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<'" + end.Replace("'", "''") + "'");
            }
            if (isonline != -1)
            {
                condition.Add("isonline=" + isonline.ToString());
            }

            if (uid != -1)
            {
                condition.Add("userID=" + uid.ToString());

            }
            if (cid != -1)
            {
                condition.Add("cid=" + cid.ToString());

            }


            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
            }
            // The caller's where comes first: where "flag=0" with a title filter gives "flag=0 and
            // Title like ...". With no built conditions where is used alone; if both are empty the
            // length test below fails and no WHERE is written.
            if (strwhere != string.Empty)
                strwhere = where + (where == string.Empty ? "" : " and ") + strwhere;
            else
                strwhere = where;
            string tablename = "Book";
            #region 取出查询的记录集的总数
            if (strwhere.Length > 1)
                strwhere = " where " + strwhere;
            // Page number to first row: page 1 with pageSize 15 gives 1, so TOP takes 15 rows and
            // RowNumber>0 keeps them all; page 2 gives 16 and keeps rows 16 to 30.
            pageStartIndex = (pageStartIndex - 1) * pageSize + 1;
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("select " + book_sqllist + " from " + tablename + " as b inner join (SELECT id FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            // Only page 1 runs the COUNT; later pages send select 0, so the total has to be taken
            // from the first call.
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, null, out recordNum);

            return retList;
            #endregion
        }

        /// <summary>
        /// Same filter and page query as GetYueduFlexPapers, but both branches below send select 0,
        /// so no COUNT ever runs and callers get no real total from this method.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetYueduFlexPapers_List(string where, string order, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int isonline, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%" + SQLPlus.ToSqlValueString(title) + "%'");
            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like '" + SQLPlus.ToSqlValueString(nodecode) + "%'");
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>'" + start.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<'" + end.Replace("'", "''") + "'");
            }
            if (isonline != -1)
            {
                condition.Add("isonline=" + isonline.ToString());
            }

            if (uid != -1)
            {
                condition.Add("userID=" + uid.ToString());

            }
            if (cid != -1)
            {
                condition.Add("cid=" + cid.ToString());

            }


            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                strwhere = "   " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
            }
            if (strwhere != string.Empty)
                strwhere = where + (where == string.Empty ? "" : " and ") + strwhere;
            else
                strwhere = where;
            string tablename = "Book";
            #region 取出查询的记录集的总数
            if (strwhere.Length > 1)
                strwhere = " where " + strwhere;
            pageStartIndex = (pageStartIndex - 1) * pageSize + 1;
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("select " + book_sqllist + " from " + tablename + " as b inner join (SELECT id FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append("select 0");
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, null, out recordNum);

            return retList;
            #endregion
        }

        /// <summary>
        /// Parameterised Book listing: every filter value travels as a SqlParameter instead of
        /// spliced text, rows are numbered by ID DESC, and pageStartIndex is a row position. The
        /// page query and the count query share one parameter array and one WHERE text.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetFlexPapers_20120316(string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);

            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                // ''+@nodecode+'%' builds a prefix pattern at run time; the empty literal in front
                // only starts the string concatenation.
                condition.Add("nodecode like ''+@nodecode+'%'");
                param = new SqlParameter("@nodecode", SqlDbType.NVarChar);
                param.Value = nodecode;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                // Dates are sent as NVarChar and compared with CreateDate, so the text must be in
                // a form SQL Server can convert to the column's date type.
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (status != -1)
            {
                // Codes 20 and 30 are fixed text with no parameter; any other value is an exact
                // match through @status.
                if (status == 20)
                {
                    condition.Add("((Status=0   or Status = 9 or Status = 10) and isonline = 0 )");
                }
                else if (status == 30)
                {
                    condition.Add("(Status = 9 or Status = 10)");

                }
                else
                {
                    condition.Add("Status=@status");
                    param = new SqlParameter("@status", SqlDbType.Int);
                    param.Value = status;
                    paramarray.Add(param);
                }
            }
            // flag works as in GetFlexPapers_Convert but through @flag; -1 adds flag<>1, so
            // strwhere is never empty in this method.
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                // ' where ' is prepended here directly because this method writes its own SELECT
                // rather than calling PageProc.
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            // The table name book is written in lower case; SQL Server resolves it to Book under
            // the usual case-insensitive collation.
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  ID DESC) AS RowNumber, * FROM book {1}", pageStartIndex + pageSize - 1, strwhere));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM book {0}", strwhere));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Lists favourites from BookFavoritesView, newest FavoritesDate first. uid filters
        /// FavoritesUserID and cid filters FolderID rather than a category. pageStartIndex is a row
        /// position and the total is counted on every call.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetFavorites(string where, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);

            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like ''+@nodecode+'%'");
                param = new SqlParameter("@nodecode", SqlDbType.NVarChar);
                param.Value = nodecode;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("FavoritesDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("FavoritesDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("FavoritesUserID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("FolderID=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }

            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // The flag block always adds a condition, so strwhere already starts with ' where '
            // and a non-empty where is appended after ' and '; where must therefore be a bare
            // condition without its own WHERE.
            if (where != string.Empty)
                strwhere = strwhere != string.Empty ? strwhere + " and " + where : " where " + strwhere;
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  FavoritesDate DESC) AS RowNumber, * FROM BookFavoritesView {1}", pageStartIndex + pageSize - 1, strwhere));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM BookFavoritesView {0}", strwhere));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Bookmark counterpart of GetFavorites over BookMarkView: the dates bound MarkDate, uid
        /// filters MarkUserID, cid filters FolderID and rows are numbered by MarkDate DESC.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetMark(string where, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);

            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like ''+@nodecode+'%'");
                param = new SqlParameter("@nodecode", SqlDbType.NVarChar);
                param.Value = nodecode;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("MarkDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("MarkDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("MarkUserID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("FolderID=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }

            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // As in GetFavorites, strwhere is never empty at this point, so where is always joined
            // with ' and '.
            if (where != string.Empty)
                strwhere = strwhere != string.Empty ? strwhere + " and " + where : " where " + strwhere;
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  MarkDate DESC) AS RowNumber, * FROM BookMarkView {1}", pageStartIndex + pageSize - 1, strwhere));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM BookMarkView {0}", strwhere));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Download listing over BookDownLoadView numbered by DownLoadDate DESC. Its date and user
        /// filters name the columns MarkDate and MarkUserID, as in GetMark, while the order uses
        /// DownLoadDate.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetDownLoad(string where, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);

            }
            if (!string.IsNullOrEmpty(nodecode))
            {
                condition.Add("nodecode like ''+@nodecode+'%'");
                param = new SqlParameter("@nodecode", SqlDbType.NVarChar);
                param.Value = nodecode;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("MarkDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("MarkDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("MarkUserID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("FolderID=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }

            if (flag != -1)
            {
                // flag -10 widens the match to flag 0, 1 or 2, which is the only value here that
                // brings flag 1 rows back alongside others; 10 and the remaining values behave as
                // in GetFavorites.
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag == -10)
                    condition.Add(" (Flag=0 or flag=1 or flag=2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            if (where != string.Empty)
                strwhere = strwhere != string.Empty ? strwhere + " and " + where : " where " + strwhere;
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  DownLoadDate DESC) AS RowNumber, * FROM BookDownLoadView {1}", pageStartIndex + pageSize - 1, strwhere));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM BookDownLoadView {0}", strwhere));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Keyword search over Book with parameterised conditions, numbered by the caller's order
        /// and read with book_sqllist. pageStartIndex is a row position, and the total is counted
        /// only when it is 1, i.e. for the first page.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetSearchFlexPapers(int _private,int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                // id names one document to leave out of the results, so a page showing one
                // document can list related ones without itself.
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(keywords))
            {
                // Semicolons, full-width semicolons, full-width commas and spaces all end up as
                // commas: "math；physics history" splits into math, physics and history.
                // Consecutive separators leave empty terms, and an empty term becomes a pattern of
                // two wildcards that matches any non-null Title.
                keywords = keywords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
                string[] array = keywords.Split(',');
                string strkeywords = "( ";
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    // Each term is tested against Title and KeyWords with its own @keywordsN
                    // parameter, and every test is ORed inside one parenthesised block, so a row
                    // matches when any term appears in either column.
                    strkeywords += "  Title like '%'+ @keywords" + i + " +'%' OR KeyWords like '%'+ @keywords" + i + " +'%'  ";
                    param = new SqlParameter("@keywords" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                    if (i < array.Length - 1)
                        strkeywords += "OR";
                }
                strkeywords += " )";
                condition.Add(strkeywords);
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }



            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // where is appended raw right after the last condition, so it must begin with its own
            // connector such as " and Status=1". When no condition was built it is dropped,
            // because there is no WHERE to attach it to.
            if (strwhere != string.Empty)
                strwhere += where;
            string tablename = "Book";
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select " + book_sqllist + " from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select " + book_sqllist + " from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            // With a row position, any value above 1 means a later page, so only the first page
            // pays for the COUNT.
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Variant without title or keyword filters that adds the status codes 20, 30 and 50,
        /// always restricts flag and reads b.* from book. The total is counted on every page.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetSearchFlexPapers4(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }

            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (status != -1)
            {
                if (status == 20)
                {
                    condition.Add("((Status=0   or Status = 9 or Status = 10) and isonline = 0 )");
                }
                else if (status == 30)
                {
                    condition.Add("(Status = 9 or Status = 10)");

                }
                else if (status == 50)
                {
                    // Code 50 matches Status 1 or online rows; unlike GetFlexPapers_Convert, codes
                    // 30 here do not exclude FileType 6 and 7.
                    condition.Add("(Status = 1 or isonline = 1)");

                }
                else
                {
                    condition.Add("Status=@status");
                    param = new SqlParameter("@status", SqlDbType.Int);
                    param.Value = status;
                    paramarray.Add(param);
                }
            }
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }


            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // -1 for flag adds flag<>1, so strwhere is never empty here and where is always
            // appended; it must start with its own " and ".
            if (strwhere != string.Empty)
                strwhere += where;
            string tablename = "book";
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
                pagesql.Append("select b.* from (" + tablename + ") as b inner join (SELECT id FROM (");
            else
                pagesql.Append("select b.* from  " + tablename + "  as b inner join (SELECT id FROM (");

            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Builds weighted phrase entries for a CONTAINSTABLE ISABOUT list. For each end position
        /// from the last word down to index, the words from index to that end are joined with no
        /// separator, commas are stripped, and the phrase is written as ,"phrase" weight(w), where
        /// w is level minus 0.1 and never below 0.1. For arr {"a","b","c"}, index 1 and level 0.9
        /// the result is ,"bc" weight(0.8),"b" weight(0.8).
        /// </summary>
        public static string GetFullSearchKey2(string[] arr, int index, double level)
        {
            string filter = "";
            int length = arr.Length - 1;
            for (; length >= index; length--)
            {
                string line = "";
                for (int i = index; i <= length; i++)
                {
                    line += arr[i];
                }
                // The floor keeps every weight at 0.1 or more, since full-text weights must be
                // positive; with level 0.1 the subtraction gives 0 and the floor applies.
                filter += string.Format(",\"{0}\"  weight({1})", line.Replace(",",""), level - 0.1 > 0 ? level - 0.1 : 0.1);
            }
            return filter;
        }
        /// <summary>
        /// Turns a comma list into the ISABOUT argument for CONTAINSTABLE, wrapped in single quotes
        /// so it can sit in the SQL text as a literal. For "a,b" the text is 'ISABOUT ("a"
        /// weight(1),"b" weight(0.8))'; with more words the phrase entries from GetFullSearchKey2
        /// follow.
        /// </summary>
        public static string GetFullSearchKey(string keywords)
        {
            string filter = "";
            string[] temp = keywords.Split(',');
            // The first word gets weight 1 and is never joined with later words, because every
            // phrase from GetFullSearchKey2 starts at index 1 or later.
            filter = string.Format("'ISABOUT (\"{0}\" weight(1)", temp[0]);

            for (int i = 1; i < temp.Length; i++)
            {
                // Start position i uses level 1 - i*0.1, so position 1 has 0.9 and position 2 has
                // 0.8; from position 10 on the level is 0.1.
                filter += GetFullSearchKey2(temp, i, 1 - i * 0.1 > 0 ? 1 - i * 0.1 : 0.1);
                // Once the text passes 3000 characters no further start positions are added. The
                // check runs after a whole batch, so the final length can exceed 3000 by one
                // batch; n words give about n*n/2 phrases in all.
                if (filter.Length > 3000)
                    break;
            }
            filter += string.Format(")'", keywords);

            return filter;
        }
        /// <summary>
        /// Returns a DataTable page of Book rows. _private 3 matches keywords exactly against
        /// fileno, 4 matches them exactly against filename, and any other value with keywords runs
        /// a full-text CONTAINSTABLE query weighted by GetFullSearchKey. Without keywords, or with
        /// 3 or 4, the plain window query runs. pageStartIndex is a row position in both paths.
        /// </summary>
        internal static DataTable GetSearchFlexPapers_FullS(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (!string.IsNullOrEmpty(keywords))
            {
                if (_private == 3)
                {
                    condition.Add("fileno=@fileno");
                    param = new SqlParameter("@fileno", SqlDbType.NVarChar);
                    param.Value = keywords;
                    paramarray.Add(param);
                }
            }
            if (!string.IsNullOrEmpty(keywords))
            {
                if (_private == 4)
                {
                    condition.Add("filename=@filename");
                    param = new SqlParameter("@filename", SqlDbType.NVarChar);
                    param.Value = keywords;
                    paramarray.Add(param);
                }
            }

            // flag is spliced as a number: 10 matches flag 0 or -2, other values are exact, and -1
            // adds flag<>1, so strwhere always exists and where is always appended with its own
            // connector.
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else
                    condition.Add("Flag=" + flag.ToString());
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            if (strwhere != string.Empty)
                strwhere += where;
            string tablename = "Book";
            string tablename2 = "Book";


            // The full-text path replaces only the source of the numbered rows: tablename2 is Book
            // joined to CONTAINSTABLE over Title and keywords, which gives each match a RANK
            // column, while the outer join still reads plain Book. Single quotes in keywords are
            // doubled before GetFullSearchKey embeds them in its quoted literal.
            if (!string.IsNullOrEmpty(keywords) && _private != 3 && _private != 4)
            {
                //表达式加权
                string head = "Title,keywords";
                tablename2 = string.Format(@"(SELECT  TABLE1.RANK,Book.* FROM Book JOIN 
                CONTAINSTABLE(Book,({1}), 
                   {0}) AS TABLE1 
                ON Book.ID = TABLE1.[KEY]) as bt", GetFullSearchKey(keywords.Replace("'", "''")), head);
                // A sort of id desc, in any letter case, becomes RANK desc so the highest-ranked
                // matches come first; any other order is kept and RANK then only limits which rows
                // appear.
                if (order.ToLower() == "id desc")
                    order = "RANK desc";
                StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
                if (tablename.ToLower().IndexOf("select") > -1)
                {
                    pagesql.Append("select " + book_sqllist + " from (" + tablename + ") as b inner join (SELECT id FROM (");
                }
                else
                {
                    pagesql.Append("select " + book_sqllist + " from  " + tablename + "  as b inner join (SELECT id FROM (");
                }
                pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename2));//取出一页记录数
                pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

                StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
                // As in the other search methods, only the first page runs the COUNT, here over
                // the full-text derived table so the total counts matching rows only.
                if (pageStartIndex > 1)
                {
                    recordsql.Append("select 0");
                }
                else
                    recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename2));

                // The page and count SQL are written to the search log as text before they run.
                Common.Log.WebLogs.Add("search", "admin", "sql1+sql2", pagesql + " ---- " + recordsql, "", "", "", "");

                DataTable dt = new DataTable();
                recordNum = 0;
                // A failing full-text query is logged under search_err and the method returns an
                // empty DataTable with recordNum already set to 0 instead of throwing; the plain
                // path below has no such guard, so its errors reach the caller.
                try
                {
                    dt = ExpandDalControl.GetPageList(pagesql, recordsql, paramarr, out recordNum);
                }
                catch (Exception ex)
                {
                    Common.Log.WebLogs.Add("search_err", "admin", "err", ex.Message, "", "", "", "");
                }
                return dt;
            }
            else
            {

                #region 取出查询的记录集的总数
                StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
                if (tablename.ToLower().IndexOf("select") > -1)
                {
                    pagesql.Append("select " + book_sqllist + " from (" + tablename + ") as b inner join (SELECT id FROM (");
                }
                else
                {
                    pagesql.Append("select " + book_sqllist + " from  " + tablename + "  as b inner join (SELECT id FROM (");
                }
                pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
                pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

                StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
                if (pageStartIndex > 1)
                {
                    recordsql.Append("select 0");
                }
                else
                    recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
                // Plain path: the same window query over Book, with fileno or filename as exact
                // filters when _private is 3 or 4.
                DataTable dt = ExpandDalControl.GetPageList(pagesql, recordsql, paramarr, out recordNum);

                return dt;
                #endregion
            }
        }

        /// <summary>
        /// Like GetSearchFlexPapers, but empty keyword terms are skipped and OR is written only
        /// between kept terms. No default flag condition is added for -1, so strwhere can be empty
        /// and where is then dropped.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetSearchFlexPapers3(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(keywords))
            {
                keywords = keywords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
                string[] array = keywords.Split(',');
                string strkeywords = "( ";
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    // Skipping here is what keeps doubled separators, as in "math,,art", from
                    // turning into match-everything patterns.
                    if (s == string.Empty)
                    {
                        continue;
                    }
                    // OR goes before each kept term except the first, detected by the builder
                    // still holding just "( ".
                    if (strkeywords != "( ")
                        strkeywords += "OR";
                    // Parameter names keep the original positions, so "a,,b" yields @keywords0 and
                    // @keywords2 with no @keywords1.
                    strkeywords += "  Title like '%'+ @keywords" + i + " +'%' OR KeyWords like '%'+ @keywords" + i + " +'%'  ";
                    param = new SqlParameter("@keywords" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                }
                strkeywords += " )";
                condition.Add(strkeywords);
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }


            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            if (strwhere != string.Empty)
                strwhere += where;

            string tablename = "Book";
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select " + book_sqllist + " from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select " + book_sqllist + " from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Same keyword handling as GetSearchFlexPapers3, but -1 for flag adds flag&lt;&gt;1 and
        /// rows are read with book_sqldesc, whose Description and FilePath are empty strings.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetSearchFlexPapers5(string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(keywords))
            {
                keywords = keywords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
                string[] array = keywords.Split(',');
                string strkeywords = "( ";
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    if (s == string.Empty)
                    {
                        continue;
                    }
                    if (strkeywords != "( ")
                        strkeywords += "OR";
                    strkeywords += "  Title like '%'+ @keywords" + i + " +'%' OR KeyWords like '%'+ @keywords" + i + " +'%'  ";
                    param = new SqlParameter("@keywords" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                }
                strkeywords += " )";
                condition.Add(strkeywords);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }
            else
            {
                condition.Add("flag<> 1 ");
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            // Because the flag block always adds a condition, strwhere is never empty here and
            // where is always appended with its own connector.
            if (strwhere != string.Empty)
                strwhere += where;

            string tablename = "Book";
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                pagesql.Append("select " + book_sqldesc + " from (" + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select " + book_sqldesc + " from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            if (pageStartIndex > 1)
            {
                recordsql.Append("select 0");
            }
            else
                recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        /// <summary>
        /// Returns a DataTable without a row-number window: the inner query takes the TOP
        /// pageStartIndex+pageSize-1 ids in the given order and b.* is joined to them. Every row up
        /// to the end of the requested page comes back, so 11 and 10 return up to 20 rows, not rows
        /// 11 to 20.
        /// </summary>
        internal static DataTable GetSearchFlexPapers2(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(keywords))
            {
                keywords = keywords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
                string[] array = keywords.Split(',');
                string strkeywords = "( ";
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    strkeywords += "  Title like '%'+ @keywords" + i + " +'%' OR KeyWords like '%'+ @keywords" + i + " +'%'  ";
                    param = new SqlParameter("@keywords" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                    if (i < array.Length - 1)
                        strkeywords += "OR";
                }
                strkeywords += " )";
                condition.Add(strkeywords);
            }
            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }
            if (status != -1)
            {
                if (status == 20)
                {
                    condition.Add("((Status=0   or Status = 9 or Status = 10) and isonline = 0 )");
                }
                else if (status == 30)
                {
                    condition.Add("(Status = 9 or Status = 10)");

                }
                else if (status == 50)
                {
                    condition.Add("(Status = 1 or isonline = 1)");

                }
                else
                {
                    condition.Add("Status=@status");
                    param = new SqlParameter("@status", SqlDbType.Int);
                    param.Value = status;
                    paramarray.Add(param);
                }
            }
            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }


            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            if (strwhere != string.Empty)
                strwhere += where;
            string tablename = "book";
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
                pagesql.AppendFormat("select b.* from (" + tablename + ") as b inner join (SELECT TOP {0} id FROM {3} {1} ORDER BY  {2}) as a on a.ID = b.ID", pageStartIndex + pageSize - 1, strwhere, order, tablename);
            else
                pagesql.AppendFormat("select b.* from " + tablename + " as b inner join (SELECT TOP {0} id FROM {3} {1} ORDER BY  {2}) as a on a.ID = b.ID", pageStartIndex + pageSize - 1, strwhere, order, tablename);

            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, pagesql, paramarr);
            // recordNum is the number of rows returned by this query, not the count of all
            // matching rows.
            recordNum = dt.Rows.Count;
            return dt;
            #endregion
        }

        /// <summary>
        /// Overload with a fixed ID DESC order in which orderType picks the source and the count:
        /// 20 reads from a subquery joining Book with bookcomment rows of flag 0, and 1 or 10 skip
        /// the count. Any other value reads Book and counts on the first page only.
        /// </summary>
        internal static IList<LogicLayer.Model.FlexPaperInfo> GetSearchFlexPapers(int _private, int searchUserID, int orderType, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {

            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (!string.IsNullOrEmpty(id))
            {
                condition.Add("id <> @id ");
                param = new SqlParameter("@id", SqlDbType.NVarChar);
                param.Value = id;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(title))
            {
                condition.Add("Title like '%'+@title+'%'");
                param = new SqlParameter("@title", SqlDbType.NVarChar);
                param.Value = title;
                paramarray.Add(param);
            }
            if (fileType != -1)
            {
                condition.Add("fileType=@fileType");
                param = new SqlParameter("@fileType", SqlDbType.Int);
                param.Value = fileType;
                paramarray.Add(param);
            }

            if (!string.IsNullOrEmpty(keywords))
            {
                keywords = keywords.Replace(";", " ").Replace("；", " ").Replace("，", " ").Replace(" ", ",");
                string[] array = keywords.Split(',');
                string strkeywords = "( ";
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    strkeywords += "  Title like '%'+ @keywords" + i + " +'%' OR KeyWords like '%'+ @keywords" + i + " +'%'  ";
                    param = new SqlParameter("@keywords" + i, SqlDbType.NVarChar);
                    param.Value = s;
                    paramarray.Add(param);
                    if (i < array.Length - 1)
                        strkeywords += "OR";
                }
                strkeywords += " )";
                condition.Add(strkeywords);
            }

            if (!string.IsNullOrEmpty(start))
            {
                condition.Add("CreateDate>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateDate<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }
            if (uid != -1)
            {
                condition.Add("userID=@uid");
                param = new SqlParameter("@uid", SqlDbType.Int);
                param.Value = uid;
                paramarray.Add(param);

            }
            if (cid != -1)
            {
                condition.Add("cid=@cid");
                param = new SqlParameter("@cid", SqlDbType.Int);
                param.Value = cid;
                paramarray.Add(param);

            }


            if (flag != -1)
            {
                if (flag == 10)
                    condition.Add("(Flag=0 or flag=-2) ");
                else if (flag != 1)
                    condition.Add("Flag=@flag and flag<> 1 ");
                else
                    condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);
            }



            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            string order = "ID  DESC";
            string tablename = "Book";
            if (orderType == 20)
            {
                // The inner join yields one row per matching comment, so a book with three
                // comments of flag 0 appears three times in the source.
                tablename = "(select b.* from Book as b inner join bookcomment  as c on b.id = c.docid where c.flag=0) as bv";
            }
            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            if (tablename.ToLower().IndexOf("select") > -1)
            {
                // The subquery already carries its alias bv, so it is wrapped again as select *
                // from ... and aliased b for the outer join; the numbering query below uses it as
                // it stands.
                pagesql.Append("select " + book_sqllist + " from (select * from " + tablename + ") as b inner join (SELECT id FROM (");
            }
            else
            {
                pagesql.Append("select " + book_sqllist + " from  " + tablename + "  as b inner join (SELECT id FROM (");
            }
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}) as a on a.ID = b.ID", pageStartIndex - 1));//取出一页记录数
            // For orderType 1 or 10 only the page is read, through ExpandDalControl.GetList, and
            // recordNum is set to 0.
            if (orderType != 1 && orderType != 10)
            {
                StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
                if (pageStartIndex > 1)
                {
                    recordsql.Append("select 0");
                }
                else
                    recordsql.Append(string.Format("SELECT COUNT(ID) AS RecordNum FROM {1} {0}", strwhere, tablename));
                IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

                return retList;
            }
            else
            {

                IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetList<FlexPaperInfo>(pagesql, paramarr);
                recordNum = 0;
                return retList;
            }



            #endregion


        }
        /// <summary>
        /// Lists recommended books: the source joins book with BookRecommend on docid and adds the
        /// recommendation's CreateTime, so a book recommended twice appears twice. where follows
        /// the derived table directly and must be empty or include WHERE; order is the caller's,
        /// such as "CreateTime desc". pageStartIndex is a row position and the total is counted
        /// each call.
        /// </summary>
        public static IList<LogicLayer.Model.FlexPaperInfo> GetRecommond(string where, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();

            SqlParameter[] paramarr = null;
            string strwhere = @where;
            string tablename = "(select b.*,c.CreateTime from book as b inner join BookRecommend  as c on b.id = c.docid) as bv";

            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM {3} {1}", pageStartIndex + pageSize - 1, strwhere, order, tablename));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM {1} {0}", strwhere, tablename));
            IList<LogicLayer.Model.FlexPaperInfo> retList = ExpandDalControl.GetPageList<FlexPaperInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        internal static bool UpdateFlexPaper(string[] arr)
        {
            // arr is a positional record of at least 20 strings: [0] id list, [1] cpid, [2] cid,
            // [3] keywords, [4] Description, [5] cost, [6] FreePage, [7] DownLoadType, [8]
            // pageCount, [9] flag, [10] BookShareFolderID, [11] CostRead, [13] UserName, [14]
            // NodeCode, [15] CategoryTitle, [16] to [19] ECID1 to ECID4. The same values go to
            // every Book_Temp row in the id list.
            string[] sqlarr = new string[1];
            List<SqlParameter[]> paramlist = new List<SqlParameter[]>();
            SqlParameter[] idparam;
            // An empty keywords entry leaves the keywords column untouched: the second branch
            // leaves it out of both the SET list and the parameter array, while all other listed
            // columns are still overwritten.
            if (arr[3] != string.Empty)
            {
                sqlarr[0] = string.Format(@"update Book_Temp set cpid=@cpid,cid=@cid,keywords=@keywords,Description=@Description,cost=@cost,FreePage=@FreePage,
ECID1=@ECID1,ECID2=@ECID2,ECID3=@ECID3,ECID4=@ECID4,UserName=@UserName,NodeCode=@NodeCode,CategoryTitle=@CategoryTitle,DownLoadType=@DownLoadType,pageCount=@pageCount,flag=@flag,BookShareFolderID=@BookShareFolderID,CostRead=@CostRead   where id in ({0});", ToIdList(arr[0]));
                // The array order must line up with the index assignments below. keywords sits at
                // position 11 in this branch, which shifts UserName and every later entry one
                // place compared with the other branch.
                idparam =
                    new SqlParameter[19]{
					new SqlParameter("@cpid", SqlDbType.Int,4),
					new SqlParameter("@cid", SqlDbType.Int,4),   //类别
					new SqlParameter("@Description", SqlDbType.NVarChar,-1),   //描述
					new SqlParameter("@cost", SqlDbType.Float,8),   // 价格
					new SqlParameter("@FreePage", SqlDbType.Int,4),
					new SqlParameter("@DownLoadType", SqlDbType.Int,4),
					new SqlParameter("@pageCount", SqlDbType.Int,4),
					new SqlParameter("@flag", SqlDbType.Int,4),
				new SqlParameter("@BookShareFolderID", SqlDbType.Int,4),
                        new SqlParameter("@CostRead", SqlDbType.Float,8),
				new SqlParameter("@IsOnline", SqlDbType.Int,4),
				new SqlParameter("@keywords", SqlDbType.NVarChar,-1),
				new SqlParameter("@UserName", SqlDbType.NVarChar),
				new SqlParameter("@NodeCode", SqlDbType.NVarChar),
				new SqlParameter("@CategoryTitle", SqlDbType.NVarChar),
				new SqlParameter("@ECID1", SqlDbType.Int, 4),
				new SqlParameter("@ECID2", SqlDbType.Int, 4),
new SqlParameter("@ECID3", SqlDbType.Int, 4),
new SqlParameter("@ECID4", SqlDbType.Int, 4),
};
                // Values are assigned as strings; ADO.NET converts them to the declared Int or
                // Float types when the command runs, so every numeric entry must parse as a number
                // of that type.
                idparam[0].Value = arr[1];
                idparam[1].Value = arr[2];
                idparam[2].Value = arr[4];
                idparam[3].Value = arr[5];
                idparam[4].Value = arr[6];
                idparam[5].Value = arr[7];
                idparam[6].Value = arr[8];
                idparam[7].Value = arr[9];
                idparam[8].Value = arr[10];
                idparam[9].Value = arr[11];
                idparam[10].Value = arr[12];
                idparam[11].Value = arr[3];
                idparam[12].Value = arr[13];
                idparam[13].Value = arr[14];
                idparam[14].Value = arr[15];
                idparam[15].Value = arr[16];
                idparam[16].Value = arr[17];
                idparam[17].Value = arr[18];
                idparam[18].Value = arr[19];
                paramlist.Add(idparam);
            }
            else
            {
                // Without keywords the SET list has one column fewer, and the array below has 18
                // entries instead of 19.
                sqlarr[0] = string.Format(@"update Book_Temp set cpid=@cpid,cid=@cid,Description=@Description,cost=@cost,FreePage=@FreePage,
ECID1=@ECID1,ECID2=@ECID2,ECID3=@ECID3,ECID4=@ECID4,UserName=@UserName,NodeCode=@NodeCode,CategoryTitle=@CategoryTitle,DownLoadType=@DownLoadType,pageCount=@pageCount,flag=@flag,BookShareFolderID=@BookShareFolderID,CostRead=@CostRead  where id in ({0});", ToIdList(arr[0]));
                idparam =
                    new SqlParameter[18]{
					new SqlParameter("@cpid", SqlDbType.Int,4),
					new SqlParameter("@cid", SqlDbType.Int,4),   //类别
					new SqlParameter("@Description", SqlDbType.NVarChar,-1),   //描述
					new SqlParameter("@cost", SqlDbType.Float,8),   // 价格
					new SqlParameter("@FreePage", SqlDbType.Int,4),
					new SqlParameter("@DownLoadType", SqlDbType.Int,4),
					new SqlParameter("@pageCount", SqlDbType.Int,4),
					new SqlParameter("@flag", SqlDbType.Int,4),
				new SqlParameter("@BookShareFolderID", SqlDbType.Int,4),
                        new SqlParameter("@CostRead", SqlDbType.Float,8),
				new SqlParameter("@IsOnline", SqlDbType.Int,4),
				new SqlParameter("@UserName", SqlDbType.NVarChar),
				new SqlParameter("@NodeCode", SqlDbType.NVarChar),
				new SqlParameter("@CategoryTitle", SqlDbType.NVarChar),
				new SqlParameter("@ECID1", SqlDbType.Int, 4),
				new SqlParameter("@ECID2", SqlDbType.Int, 4),
new SqlParameter("@ECID3", SqlDbType.Int, 4),
new SqlParameter("@ECID4", SqlDbType.Int, 4),
};
                idparam[0].Value = arr[1];
                idparam[1].Value = arr[2];
                idparam[2].Value = arr[4];
                idparam[3].Value = arr[5];
                idparam[4].Value = arr[6];
                idparam[5].Value = arr[7];
                idparam[6].Value = arr[8];
                idparam[7].Value = arr[9];
                idparam[8].Value = arr[10];
                idparam[9].Value = arr[11];
                idparam[10].Value = arr[12];
                idparam[11].Value = arr[13];
                idparam[12].Value = arr[14];
                idparam[13].Value = arr[15];
                idparam[14].Value = arr[16];
                idparam[15].Value = arr[17];
                idparam[16].Value = arr[18];
                idparam[17].Value = arr[19];
                paramlist.Add(idparam);
            }
            // The single UPDATE runs through the transaction runner with its parameter array at
            // the matching index.
            bool flag = SQLPlus.RunSqlByTransation2(sqlarr, paramlist);
            return flag;
        }

        /// <summary>
        /// 更新浏览数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool ReadFlexPaper(int id)
        {
            // The increment happens inside SQL, so concurrent reads each add one without a
            // read-then-write step in C#.
            string[] sqlarr = { "update Book set ReadCount=ReadCount+1 where ID=@id;" };
            List<SqlParameter[]> paramlist = new List<SqlParameter[]>();
            SqlParameter[] idparam =
				{
					new SqlParameter("@id", SqlDbType.Int,4),
				};
            idparam[0].Value = id;
            paramlist.Add(idparam);
            bool flag = SQLPlus.RunSqlByTransation2(sqlarr, paramlist);
            return flag;
        }

        #region 取记录
        /// <summary>
        /// 读取一个
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public static FlexPaperInfo GetFlexPaperById(int id)
        {
            // id is an int, so concatenating it yields only digits. book_sql is the full column
            // list, including FilePath and the whole Description, unlike the list variants used
            // for paging.
            StringBuilder sql = new StringBuilder("set nocount on;");
            sql.Append("select " + book_sql + " from Book as b where id =" + id);
            SqlParameter[] paramarr = null;
            IList<LogicLayer.Model.FlexPaperInfo> bookinfolist = ExpandDalControl.GetList<FlexPaperInfo>(sql, paramarr);
            // Returns null when no Book row has this id; book_sql applies no flag filter, so
            // flag-1 rows are returned too.
            return bookinfolist.Count == 0 ? null : bookinfolist[0];
        }
        #endregion
        #region 取记录
        /// <summary>
        /// 读取一个
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        public static FlexPaperInfo GetFlexPaperById(int id, int userid)
        {
            // Adds per-user state to the book row through three left joins: BDID is a download row
            // id, PageIndex the bookmarked page and FolderID the favourites folder, each -1 when
            // the user has no such row. Bookmarks and favourites count only with flag 0, downloads
            // regardless of flag. A user who bookmarked page 12 but never downloaded gets
            // PageIndex 12 and BDID -1.
            StringBuilder sql = new StringBuilder("set nocount on;");
            sql.AppendFormat(@"select b.* ,isnull(bd.id,-1) as BDID,isnull(bm.PageIndex,-1) as PageIndex,isnull(bf.FolderID,-1) as FolderID from book as b 
left outer join (select top 1* from BookDownLoad where userid = '{0}' and docid='{1}') as bd on b.id = bd.docid
left outer join (select top 1*  from Bookmark where  userid = '{0}' and docid='{1}' and flag=0) as bm on b.id = bm.docid
left outer join (select top 1*  from BookFavorites where  userid = '{0}' and docid='{1}' and flag=0) as bf on b.id = bf.docid where b.id='{1}'", userid, id);
            SqlParameter[] paramarr = null;
            IList<LogicLayer.Model.FlexPaperInfo> bookinfolist = ExpandDalControl.GetList<FlexPaperInfo>(sql, paramarr);
            return bookinfolist.Count == 0 ? null : bookinfolist[0];
        }
        #endregion

        #endregion
        #endregion

        #region 图书管理
        /// <summary>
        /// 读取图书分类
        /// </summary>
        /// <returns></returns>
        internal static IList<LogicLayer.Model.BookCategoryInfo> GetBookCategory()
        {
            // Returns active top-level categories (flag 0 and level 1) in the order the database
            // returns them, since the statement has no ORDER BY.
            StringBuilder sql = new StringBuilder("set nocount on;");
            sql.Append("select * from BookCategory where flag = 0 and level = 1");
            SqlParameter[] paramarr = null;
            IList<LogicLayer.Model.BookCategoryInfo> retList = ExpandDalControl.GetList<BookCategoryInfo>(sql, paramarr);

            return retList;
        }

        /// <summary>
        /// 获得个人一天内下载量
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        internal static int GetDayBookDownLoadCount(int userid)
        {
            // Counts distinct documents the user downloaded today, leaving out the user's own
            // uploads through the join on book rows with another userid. The day runs from
            // midnight to 23:59:59 on the web server's clock, sent as text, and a document
            // downloaded twice counts once.
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat(@"select count(distinct docid) from bookdownload as bd
                    inner join (select userid,id from book where userid <> {0}) as b on bd.docid = b.id 
                    where bd.userid = {0} and createtime between '{1}' and '{2}'", userid, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));

            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            // A null scalar is reported as 0; otherwise the text of the count is parsed back into
            // an int.
            return ret == null ? 0 : int.Parse(ret.ToString());

        }
        /// <summary>
        /// 获得图书下载量
        /// </summary>
        /// <param name="docid">图书id</param>
        /// <returns></returns>
        internal static int GetBookDownLoadCount(int docid)
        {
            // Counts every download row for the document, so repeated downloads by the same user
            // each add one, unlike the distinct count in GetDayBookDownLoadCount.
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat(@"select count(*) from bookdownload as bd 
                    where bd.docid = {0}  ", docid);

            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            return ret == null ? 0 : int.Parse(ret.ToString());

        }

        /// <summary>
        /// 获得图书总数
        /// </summary>
        /// <returns></returns>
        internal static int GetBookCount()
        {
            // Counts active Book rows only (flag 0); Book_Temp rows do not take part.
            StringBuilder sql = new StringBuilder();
            sql.Append("select count(id) as bookcount from Book where flag=0 ");
            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            return ret == null ? 0 : int.Parse(ret.ToString());

        }

        /// <summary>
        /// 获得个人上传图书总容量
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        internal static double GetUserUpLoadBookSize(int userid)
        {
            StringBuilder sql = new StringBuilder();
            // Each filesize is divided by 1024 twice before summing, so 5242880 contributes 5.0.
            // Rows with flag 1 are excluded, and isnull turns a user without books into 0.
            sql.AppendFormat("select isnull(sum(filesize/1024.0/1024.0),0) as filesize from book where userid = '{0}' and flag <> 1", userid);
            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            // A zero or negative total is reported as 0; otherwise the sum is parsed from its text
            // form.
            return ret == null || double.Parse(ret.ToString()) <= 0 ? 0 : double.Parse(ret.ToString());

        }
        /// <summary>
        /// 获得今天上传个数
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        internal static int GetUserUpLoadBookCount(int userid)
        {
            StringBuilder sql = new StringBuilder();
            // Counts today's uploads across both tables: Book rows with flag 0 and Book_temp rows
            // with flag -2 or 0. UNION removes duplicate ids, so ids 5 and 7 in Book plus 7 and 9
            // in Book_temp give 3.
            sql.AppendFormat(@"select count(*) from (
select id from Book
where userid = {0} and CreateDate between '{1}' and '{2}' and flag = 0
union select id from Book_temp 
where userid = {0} and CreateDate between '{1}' and '{2}' and flag in(-2,0)) as a", userid, DateTime.Now.ToString("yyyy-MM-dd 00:00:00"), DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));

            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            return ret == null ? 0 : int.Parse(ret.ToString());

        }
        /// <summary>
        /// 获得用户数
        /// </summary>
        /// <returns></returns>
        internal static int GetUserCount()
        {
            StringBuilder sql = new StringBuilder();
            // DISTINCT applies to the single aggregate row, so the result is a plain count of
            // users with flag 0.
            sql.Append("select distinct count(*) as userCount from Users where flag=0");
            Object ret = SQLPlus.ExecuteScalar(CommandType.Text, sql);
            return ret == null ? 0 : int.Parse(ret.ToString());

        }
        #endregion

        #region opini评分
        /// <summary>
        /// 读取图书评分
        /// </summary>
        /// <param name="docid">图书id</param>
        /// <returns></returns>
        internal static void GetBookScore(int docid, ref int scoreCount, ref double score)
        {
            StringBuilder sql = new StringBuilder();
            // COUNT and AVG are aggregates, so one row comes back even for a document without
            // scores; AVG is then NULL and isnull turns it into 3. Scores 4 and 5 give ScoreCount
            // 2 and Score 4.5, rounded to one decimal.
            sql.AppendFormat(@"SELECT     COUNT(*) AS ScoreCount, isnull(CONVERT(decimal(16, 1), AVG(CONVERT(float, Score))),3) AS Score 
                FROM  dbo.BookScore where docid = {0}", docid);
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sql);
            // Defaults are set before parsing so that a failed parse, which the empty catch
            // swallows, still leaves 0 and 3; if only the second parse fails, the parsed count
            // stays.
            scoreCount = 0;
            score = 3;
            try
            {
                if (dt.Rows.Count > 0)
                {
                    scoreCount = int.Parse(dt.Rows[0][0].ToString());
                    score = double.Parse(dt.Rows[0][1].ToString());
                }
            }
            catch { }
        }
        #endregion
        #region 标签分类管理

        internal static IList<LogicLayer.Model.BookCategoryInfo> GetFirstBookCategoryInfo()
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Codes grow five characters per level (the update methods set level to
            // len(nodecode)/5), so len(nodecode) = 5 picks the top-level categories, ordered by
            // sequence.
            sql.Append("select id,title,nodecode,flag,sequence,BookCount  from bookcategory where flag = 0 and len(nodecode) = 5 order by sequence");
            IList<LogicLayer.Model.BookCategoryInfo> retList = ExpandDalControl.GetList<BookCategoryInfo>(sql, null);

            return retList;
        }
        /// <summary>
        /// 父类id
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        internal static IList<LogicLayer.Model.BookCategoryInfo> GetBookCategory(int pid, bool isCount)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // The column named Level holds a subtree size, not a depth: it counts active
            // categories whose code starts with this one, including itself. A node "00001" with
            // children "0000100001" and "0000100002" gets 3. pid -1 lists every active category,
            // ordered by level and sequence; any other value lists direct children through
            // parentid.
            if (pid == -1)
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from bookcategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,BookCount   from BookCategory as b where flag = 0  order by b.level,sequence");
            else
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from bookcategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,  BookCount   from BookCategory as b where flag = 0 and parentid=@id order by b.level,sequence");

            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@id", SqlDbType.Int) };
            paramarr[0].Value = pid;
            IList<LogicLayer.Model.BookCategoryInfo> retList = ExpandDalControl.GetList<BookCategoryInfo>(sql, paramarr);
            return retList;

        }
        /// <summary>
        /// 取群组分类
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="isCount"></param>
        /// <returns></returns>
        internal static IList<LogicLayer.Model.BookGroupCategoryInfo> GetBookGroupCategory(int pid, bool isCount)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Same tree query over BookGroupCategory. With isCount true, BookCount counts active
            // BookGroup rows whose cid equals the category id, i.e. direct members only; with
            // false it is 0 and that subquery is not run.
            if (isCount)
            {
                if (pid == -1)
                    sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from BookGroup as a where flag = 0  and a.cid = b.id) as BookCount   from BookGroupCategory as b where flag = 0  order by b.level,sequence");
                else
                    sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from BookGroup as a where flag = 0  and a.cid = b.id) as BookCount   from BookGroupCategory as b where flag = 0 and parentid=@id order by b.level,sequence");
            }
            else
            {
                if (pid == -1)
                    sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,0 as BookCount   from BookGroupCategory as b where flag = 0  order by b.level,sequence");
                else
                    sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level, 0 as BookCount   from BookGroupCategory as b where flag = 0 and parentid=@id order by b.level,sequence");
            }
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@id", SqlDbType.Int) };
            paramarr[0].Value = pid;
            IList<LogicLayer.Model.BookGroupCategoryInfo> retList = ExpandDalControl.GetList<BookGroupCategoryInfo>(sql, paramarr);
            return retList;
        }
        /// <summary>
        /// 获得群组分类
        /// </summary>
        /// <param name="nodecode"></param>
        /// <returns></returns>
        internal static IList<LogicLayer.Model.BookGroupCategoryInfo> GetBookGroupCategory(string nodecode)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // BookCount counts active groups in BookGroupView whose nodecode starts with the
            // category's code, so a parent's count includes the groups of its sub-categories. An
            // empty nodecode lists the whole tree, otherwise the category and its descendants.
            if (nodecode == string.Empty)
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from BookGroupView as a where  flag = 0   and a.nodecode like '' + b.nodecode + '%') as BookCount  from BookGroupCategory as b where flag = 0  order by b.level,sequence");
            else
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from BookGroupCategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from BookGroupView as a where  flag = 0  and a.nodecode like '' + b.nodecode + '%') as BookCount  from BookGroupCategory as b where flag = 0 and nodecode like ''+@nodecode+'%' order by b.level,sequence");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@nodecode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            IList<LogicLayer.Model.BookGroupCategoryInfo> retList = ExpandDalControl.GetList<BookGroupCategoryInfo>(sql, paramarr);
            return retList;

        }

        internal static void DeleteBookGroupCategory(string nodecode)
        {
            // Soft-deletes the node and every descendant by code prefix. An empty nodecode makes
            // the pattern '%', which matches every active row in the table.
            StringBuilder sql = new StringBuilder("set nocount on;");
            sql.Append("update BookGroupCategory set flag=1 where flag = 0 and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@nodecode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }

        internal static void UpdateBookGroupCategory(string nodecode, string newCode)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Re-roots a subtree: every active row whose code starts with nodecode gets the old
            // prefix replaced by newCode, and level becomes the new length / 5. SUBSTRING is
            // 1-based, so starting at nodecode.Length + 1 keeps only the part after the old
            // prefix. Moving "00001" to "0000200004" turns "0000100003" into "000020000400003"
            // with level 3. Only lengths are spliced; both codes are parameters.
            sql.Append("update BookGroupCategory set nodecode=''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + "),level=len(''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + "))/5 where flag = 0 and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[2] { new SqlParameter("@nodecode", SqlDbType.NVarChar), new SqlParameter("@newCode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            paramarr[1].Value = newCode;

            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        /// <summary>
        /// 父类nodecode
        /// </summary>
        /// <param name="nodecode"></param>
        /// <returns></returns>
        internal static IList<LogicLayer.Model.BookCategoryInfo> GetBookCategory(string nodecode)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // BookCount counts active books with Status 1 or online under the category's code
            // prefix, so each parent includes its descendants' books. An empty nodecode lists the
            // whole tree.
            if (nodecode == string.Empty)
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from bookcategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from book as a where  flag = 0 and (Status = 1 or isonline = 1) and a.nodecode like '' + b.nodecode + '%') as BookCount  from bookcategory as b where flag = 0  order by b.level,sequence");
            else
                sql.Append("select id,title,nodecode,flag,sequence,(select count(*) from bookcategory as a where a.nodecode like b.nodecode + '%' and flag=0) as Level,(select count(*) from book as a where  flag = 0 and (Status = 1 or isonline = 1) and a.nodecode like '' + b.nodecode + '%') as BookCount  from bookcategory as b where flag = 0 and nodecode like ''+@nodecode+'%' order by b.level,sequence");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@nodecode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            IList<LogicLayer.Model.BookCategoryInfo> retList = ExpandDalControl.GetList<BookCategoryInfo>(sql, paramarr);
            return retList;

        }

        internal static void DeleteBookCategory(string nodecode)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Same prefix soft delete as DeleteBookGroupCategory on bookcategory, with the same
            // rule that an empty nodecode reaches every active row.
            sql.Append("update bookcategory set flag=1 where flag = 0 and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@nodecode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        internal static void DeleteBookDirectory(string nodecode, int docid)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Like DeleteBookCategory, but limited to one document's BookDirectory entries through
            // docid, which is spliced as an int.
            sql.Append("update BookDirectory set flag=1 where flag = 0 and docid = '" + docid.ToString() + "' and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@nodecode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        internal static void UpdateBookCategory(string nodecode, string newCode)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Same prefix rewrite as UpdateBookGroupCategory, on bookcategory. Book rows keep
            // their own NodeCode column, and this statement leaves them as they are.
            sql.Append("update bookcategory set nodecode=''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + ") ,level=len(''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + "))/5 where flag = 0 and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[2] { new SqlParameter("@nodecode", SqlDbType.NVarChar), new SqlParameter("@newCode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            paramarr[1].Value = newCode;

            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        internal static void UpdateBookDirectory(string nodecode, string newCode, int docid)
        {
            StringBuilder sql = new StringBuilder("set nocount on;");
            // Same prefix rewrite on BookDirectory, limited to the entries of one document through
            // docid.
            sql.Append("update BookDirectory set nodecode=''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + ") ,level=len(''+@newCode+'' + substring(nodecode," + (nodecode.Length + 1) + ",len(nodecode)-" + nodecode.Length + "))/5 where flag = 0 and docid='" + docid.ToString() + "' and nodecode like ''+@nodecode+'%' ");
            SqlParameter[] paramarr = new SqlParameter[2] { new SqlParameter("@nodecode", SqlDbType.NVarChar), new SqlParameter("@newCode", SqlDbType.NVarChar) };
            paramarr[0].Value = nodecode;
            paramarr[1].Value = newCode;

            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        #endregion
        /// <summary>
        /// 更新积分订单
        /// </summary>
        /// <param name="transaction_id"></param>
        public static void UpdateBookScore(string transaction_id, string tradeno)
        {
            StringBuilder sql = new StringBuilder();
            // Records the payment trade number on the UserScore order with this transaction_id
            // while it is still at flag -1; a null argument is sent as an empty string.
            sql.Append("update UserScore set trade_no=@tradeno where transaction_id=@transaction_id and flag = -1");
            SqlParameter[] paramarr = new SqlParameter[2] { new SqlParameter("@transaction_id", SqlDbType.NVarChar), new SqlParameter("@tradeno", SqlDbType.NVarChar) };
            paramarr[0].Value = transaction_id ?? string.Empty;
            paramarr[1].Value = tradeno ?? string.Empty;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        /// <summary>
        /// 更新积分订单
        /// </summary>
        /// <param name="transaction_id"></param>
        public static void UpdateBookScore(string transaction_id)
        {
            StringBuilder sql = new StringBuilder();
            // Moves the order from flag -1 to 0. Because of the flag = -1 condition, a repeat call
            // for a settled order matches no row and changes nothing.
            sql.Append("update UserScore set flag=0 where transaction_id=@transaction_id and flag = -1");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@transaction_id", SqlDbType.NVarChar) };
            paramarr[0].Value = transaction_id ?? string.Empty;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }
        public static void UpdateMeetingUser(string transaction_id, string tradeno)
        {
            StringBuilder sql = new StringBuilder();
            // Meeting counterpart of UpdateBookScore: stores the trade number while the
            // MeetingUser row still has Status -1.
            sql.Append("update MeetingUser set trade_no=@tradeno where transaction_id=@transaction_id and Status = -1");
            SqlParameter[] paramarr = new SqlParameter[2] { new SqlParameter("@transaction_id", SqlDbType.NVarChar), new SqlParameter("@tradeno", SqlDbType.NVarChar) };
            paramarr[0].Value = transaction_id ?? string.Empty;
            paramarr[1].Value = tradeno ?? string.Empty;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }

        /// <summary>
        /// 更新会议报名订单
        /// </summary>
        /// <param name="transaction_id"></param>
        public static void UpdateMeetingUser(string transaction_id)
        {
            StringBuilder sql = new StringBuilder();
            // Moves the registration from Status -1 to 1; a repeat call matches no row once the
            // status has changed.
            sql.Append("update MeetingUser set Status=1 where transaction_id=@transaction_id and Status = -1");
            SqlParameter[] paramarr = new SqlParameter[1] { new SqlParameter("@transaction_id", SqlDbType.NVarChar) };
            paramarr[0].Value = transaction_id ?? string.Empty;
            SQLPlus.ExecuteNonQuery(CommandType.Text, sql, paramarr);
        }


        #region 我的评论
        /// <summary>
        /// 实现对图书评论的分页显示
        /// </summary>
        /// <param name="pageStartIndex">页的开始个数</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <param name="recordNum">返回的总记录数</param>
        /// <returns>查到的记录集</returns>

        internal static IList<LogicLayer.Model.BookCommentInfo> GetBookComment(int docid, int bookUserID, int isread, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Lists comments from BookCommentView, newest CreateTime first, with optional
            // parameterised filters on bookUserID, docid, isread and flag. pageStartIndex is a row
            // position, and the total is counted on every call.
            StringBuilder pagesql = new StringBuilder("set nocount on;");
            pagesql.Append("select * from BookCommentView ");
            ArrayList condition = new ArrayList();
            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            if (bookUserID != -1)
            {
                condition.Add("bookUserID=@bookUserID");
                param = new SqlParameter("@bookUserID", SqlDbType.Int);
                param.Value = bookUserID;
                paramarray.Add(param);
            }
            if (docid != -1)
            {
                condition.Add("docid=@docid");
                param = new SqlParameter("@docid", SqlDbType.Int);
                param.Value = docid;
                paramarray.Add(param);
            }
            if (isread != -1)
            {
                condition.Add("isread=@isread");
                param = new SqlParameter("@isread", SqlDbType.Int);
                param.Value = isread;
                paramarray.Add(param);
            }
            if (flag != -1)
            {
                condition.Add("Flag=@flag");
                param = new SqlParameter("@flag", SqlDbType.Int);
                param.Value = flag;
                paramarray.Add(param);

            }
            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {

                // ' where ' is added only when a filter was given; with all four arguments at -1
                // the whole view is numbered.
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }
            string strorder = "CreateTime  DESC";
            #region 取出查询的记录集的总数
            StringBuilder pagesql2 = new StringBuilder("SET NOCOUNT ON;");
            pagesql2.Append("SELECT * FROM (");
            pagesql2.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY  {2}) AS RowNumber, * FROM BookCommentView {1}", pageStartIndex + pageSize - 1, strwhere, strorder));//取出一页记录数
            pagesql2.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数

            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM BookCommentView {0}", strwhere));
            IList<LogicLayer.Model.BookCommentInfo> retList = ExpandDalControl.GetPageList<BookCommentInfo>(pagesql2, recordsql, paramarr, out recordNum);

            return retList;
            #endregion


        }
        internal static IList<LogicLayer.Model.BookCommentInfo> GetUserComment(int userid, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList condition = new ArrayList();

            ArrayList paramarray = new ArrayList();
            SqlParameter param = new SqlParameter();
            // With a userid, only flag 0 comments are listed and flag picks the column: 0 matches
            // bookuserid, 1 matches userid, and any other value keeps just the flag 0 filter.
            // Without a userid, flag filters the comment flag directly and -1 leaves it open.
            if (userid != -1)
            {
                condition.Add("flag=0");
                if (flag != -1)
                {
                    if (flag == 0)
                    {
                        condition.Add("bookuserid=@userid");
                        param = new SqlParameter("@userid", SqlDbType.Int);
                        param.Value = userid;
                        paramarray.Add(param);
                    }
                    else if (flag == 1)
                    {
                        condition.Add("userid=@userid");
                        param = new SqlParameter("@userid", SqlDbType.Int);
                        param.Value = userid;
                        paramarray.Add(param);
                    }
                }
            }
            else
            {
                if (flag != -1)
                {
                    condition.Add("flag=@flag");
                    param = new SqlParameter("@flag", SqlDbType.Int);
                    param.Value = flag;
                    paramarray.Add(param);
                }
            }
            if (!string.IsNullOrEmpty(start))
            {
                // The date bounds are strict and sent as NVarChar, so they need a form SQL Server
                // can convert for the comparison with CreateTime.
                condition.Add("CreateTime>@start");
                param = new SqlParameter("@start", SqlDbType.NVarChar);
                param.Value = start;
                paramarray.Add(param);
            }
            if (!string.IsNullOrEmpty(end))
            {
                condition.Add("CreateTime<@end");
                param = new SqlParameter("@end", SqlDbType.NVarChar);
                param.Value = end;
                paramarray.Add(param);
            }

            SqlParameter[] paramarr = null;
            string strwhere = string.Empty;
            if (condition.Count != 0)
            {
                strwhere = " where " + string.Join(" and ", (string[])condition.ToArray(typeof(string)));
                paramarr = (SqlParameter[])paramarray.ToArray(param.GetType());
            }

            #region 取出查询的记录集的总数
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            // IsRead DESC puts higher IsRead values first, and within each group the newest
            // comments come first.
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY IsRead desc, CreateTime DESC) AS RowNumber, * FROM BookCommentView {1}", pageStartIndex + pageSize - 1, strwhere));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数
            StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM BookCommentView {0}", strwhere));
            IList<LogicLayer.Model.BookCommentInfo> retList = ExpandDalControl.GetPageList<BookCommentInfo>(pagesql, recordsql, paramarr, out recordNum);

            return retList;
            #endregion
        }
        #endregion

        internal static IList<LogicLayer.Model.RechargeCardInfo> GetRechargeCard(string @where, int pageStartIndex, int pageSize, out int recordNum)
        {
            // where is spliced after the view name in both queries, so it must be empty or include
            // WHERE. Cards are numbered by CardNo ascending and pageStartIndex is a row position.
            StringBuilder pagesql = new StringBuilder("SET NOCOUNT ON;");
            pagesql.Append("SELECT * FROM (");
            pagesql.Append(string.Format("SELECT TOP {0} ROW_NUMBER() OVER (ORDER BY CardNo) AS RowNumber, * FROM RechargeCardView {1}", pageStartIndex + pageSize - 1, @where));//取出一页记录数
            pagesql.Append(string.Format(") AS tmp WHERE  RowNumber>{0}", pageStartIndex - 1));//取出一页记录数
			StringBuilder recordsql = new StringBuilder("SET NOCOUNT ON;");
            recordsql.Append(string.Format("SELECT COUNT(*) AS RecordNum FROM RechargeCardView {0}", @where));
            IList<LogicLayer.Model.RechargeCardInfo> retList = ExpandDalControl.GetPageList<RechargeCardInfo>(pagesql, recordsql, null, out recordNum);

            return retList;

        }

        /// <summary>
        /// Column list for listings that need neither file path nor description: FilePath and
        /// Description are empty strings, BookScore is floored at 4 (a stored 3.2 reads as 4), and
        /// userlist and ScorePrice are constants. Only ID is qualified with b. because the joined
        /// id subquery also exposes ID.
        /// </summary>
        private static string book_sqldesc = @"b.[ID]
      ,[Title]
      ,[PictrueUrl]
      ,[FileName]
      ,[TempFileName]
      ,'' as FilePath
      ,[KeyWords]
      ,[Status]
      ,[FileCount]
      ,[CID]
      ,[CPID]
      ,[UserID]
      ,[CreateDate]
      ,[ReadCount]
      ,[Cost]
      ,[Flag]
      ,[FileType]
      ,[ShowType]
      ,[PageCount]
      ,[FileSize]
      ,[IsOnline]
      ,[FreePage]
      ,[DownLoadType]
      ,[VirtualRoot]
      ,[FileRoot]
      ,[MD5]
      ,[RepeatID]
      ,[DownLoadCount]
      ,[CommentCount]
      ,[DownLoadCountReal]
      ,[FullReadCount]
      ,(case when BookScore < 4 then 4 else BookScore end) as BookScore
      ,[ScoreCount]
      ,[BookShareFolderID]
      ,[CostRead]
      ,'' as [Description]
      ,[UpLoadDate]
      ,[Seconds]
      ,[Width]
      ,[Height]
      ,[PicCount]
      ,[Attachment]
      ,[AttachmentPath]
      ,isnull([UserName],'') as UserName
      ,[NodeCode]
      ,[CategoryTitle]
      ,[OpenType],'' as userlist,0.5 as ScorePrice
      ,[ECID1]
      ,[ECID2]
      ,[ECID3]
      ,[ECID4]
      ,[DownScoreType]
      ,[ShareType]
      ,[dpi]
      ,[Rgb]
      ,[picview]
      ,[FileNo]
      ,[Refuse]
      ,[designtools]
      ,[IsCompress] ";

        /// <summary>
        /// Full column list used by the single-record read: FilePath comes through and Description
        /// is returned with NULL turned into an empty string; the score floor and the constant
        /// columns match the other two lists.
        /// </summary>
        private static string book_sql = @"b.[ID]
      ,[Title]
      ,[PictrueUrl]
      ,[FileName]
      ,[TempFileName]
      ,FilePath
      ,[KeyWords]
      ,[Status]
      ,[FileCount]
      ,[CID]
      ,[CPID]
      ,[UserID]
      ,[CreateDate]
      ,[ReadCount]
      ,[Cost]
      ,[Flag]
      ,[FileType]
      ,[ShowType]
      ,[PageCount]
      ,[FileSize]
      ,[IsOnline]
      ,[FreePage]
      ,[DownLoadType]
      ,[VirtualRoot]
      ,[FileRoot]
      ,[MD5]
      ,[RepeatID]
      ,[DownLoadCount]
      ,[CommentCount]
      ,[DownLoadCountReal]
      ,[FullReadCount]
      ,(case when BookScore < 4 then 4 else BookScore end) as BookScore
      ,[ScoreCount]
      ,[BookShareFolderID]
      ,[CostRead]
      ,isnull([Description],'') as Description
      ,[UpLoadDate]
      ,[Seconds]
      ,[Width]
      ,[Height]
      ,[PicCount]
      ,[Attachment]
      ,[AttachmentPath]
      ,isnull([UserName],'') as UserName
      ,[NodeCode]
      ,[CategoryTitle]
      ,[OpenType],'' as userlist,0.5 as ScorePrice 
      ,[ECID1]
      ,[ECID2]
      ,[ECID3]
      ,[ECID4]
      ,[DownScoreType]
      ,[ShareType]
      ,[dpi]
      ,[Rgb]
      ,[picview]
      ,[FileNo]
      ,[Refuse]
      ,[designtools]
      ,[IsCompress]";

        /// <summary>
        /// List variant that keeps FilePath empty and shortens Description: SUBSTRING starting at 0
        /// with length 100 yields the first 99 characters, since position 0 lies one place before
        /// the first character.
        /// </summary>
        private static string book_sqllist = @"b.[ID]
      ,[Title]
      ,[PictrueUrl]
      ,[FileName]
      ,[TempFileName]
      ,'' as FilePath
      ,[KeyWords]
      ,[Status]
      ,[FileCount]
      ,[CID]
      ,[CPID]
      ,[UserID]
      ,[CreateDate]
      ,[ReadCount]
      ,[Cost]
      ,[Flag]
      ,[FileType]
      ,[ShowType]
      ,[PageCount]
      ,[FileSize]
      ,[IsOnline]
      ,[FreePage]
      ,[DownLoadType]
      ,[VirtualRoot]
      ,[FileRoot]
      ,[MD5]
      ,[RepeatID]
      ,[DownLoadCount]
      ,[CommentCount]
      ,[DownLoadCountReal]
      ,[FullReadCount]
      ,(case when BookScore < 4 then 4 else BookScore end) as BookScore
      ,[ScoreCount]
      ,[BookShareFolderID]
      ,[CostRead]
      ,substring(ISNULL(Description, ''),0,100) as Description
      ,[UpLoadDate]
      ,[Seconds]
      ,[Width]
      ,[Height]
      ,[PicCount]
      ,[Attachment]
      ,[AttachmentPath]
      ,isnull([UserName],'') as UserName
      ,[NodeCode]
      ,[CategoryTitle]
      ,[OpenType],'' as userlist,0.5 as ScorePrice 
      ,[ECID1]
      ,[ECID2]
      ,[ECID3]
      ,[ECID4]
      ,[DownScoreType]
      ,[ShareType]
      ,[dpi]
      ,[Rgb]
      ,[picview]
      ,[FileNo]
      ,[Refuse]
      ,[designtools]
      ,[IsCompress]";

    }
}
