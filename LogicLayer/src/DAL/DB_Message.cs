/*
 * Builds and runs SQL Server queries for messages joined to users with Flag = 0. GetCondition
 * turns optional filters into an AND-joined where clause plus a matching SqlParameter array. Both
 * GetMessages overloads feed that clause into their own SELECT text. Paging numbers rows with
 * ROW_NUMBER inside a TOP-limited subquery and hands a page query plus a count query to
 * ExpandDalControl.GetPageList. GetTableInfo pages any table with caller-supplied where and order
 * text, and GetMsgCount counts messages with Flag = 0.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using HostControler;
using System.Data.SqlClient;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 留言 数据库访问类 
    /// </summary>
    public class DB_Message : BaseDal
    {
        /// <summary>
        /// 取出条件字符串
        /// </summary>
        /// <returns></returns>
        internal static string GetCondition(int msgId, string userName, string subject, string content, int orderId,
                    string ctStart, string ctEnd, int flag, out SqlParameter[] paras)
        {
            // Each active filter adds its SQL fragment and its parameter in the same step, so the
            // two lists stay aligned.
            ArrayList alStrSql = new ArrayList();
            ArrayList alSqlPara = new ArrayList();

            // Initialised so para is definitely assigned; its runtime type is later used as the
            // element type for ToArray.
            SqlParameter para = new SqlParameter();

            // -1 is the "no filter" value for the int arguments; null or empty turns off a string
            // filter.
            if (msgId != -1)
            {
                alStrSql.Add("m.ID=@msgId");
                para = new SqlParameter("@msgId", SqlDbType.Int);
                para.Value = msgId;

                alSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(userName))
            {
                alStrSql.Add("m.UserID = @userName ");
                para = new SqlParameter("@userName", SqlDbType.NVarChar);
                para.Value = userName;

                alSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(subject))
            {
                // Substring match: the value is wrapped in % inside SQL, so subject "tea" matches
                // "Green tea".
                alStrSql.Add("m.Subject like '%'+@subject+'%'");
                para = new SqlParameter("@subject", SqlDbType.NVarChar);
                para.Value = subject;

                alSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(content))
            {
                alStrSql.Add("m.Content like '%'+@content+'%'");
                para = new SqlParameter("@content", SqlDbType.NVarChar);
                para.Value = content;

                alSqlPara.Add(para);
            }

            if (orderId != -1)
            {
                // Strictly less than: orderId 5 keeps messages with OrderID 1 to 4 and drops 5
                // itself.
                alStrSql.Add("m.OrderID<@orderId");
                para = new SqlParameter("@orderId", SqlDbType.Int);
                para.Value = orderId;

                alSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(ctStart))
            {
                // Both date bounds are exclusive. The strings are bound as NVarChar and converted
                // by SQL Server when compared with CreateTime.
                alStrSql.Add("m.CreateTime>@ctStart");
                para = new SqlParameter("@ctStart", SqlDbType.NVarChar);
                para.Value = ctStart;

                alSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(ctEnd))
            {
                alStrSql.Add("m.CreateTime<@ctEnd");
                para = new SqlParameter("@ctEnd", SqlDbType.NVarChar);
                para.Value = ctEnd;

                alSqlPara.Add(para);
            }

            if (flag != -1)
            {
                alStrSql.Add("m.Flag=@flag");
                para = new SqlParameter("@flag", SqlDbType.Int);
                para.Value = flag;

                alSqlPara.Add(para);
            }

            string sqlWhere = string.Empty;
            // With no filter, paras stays null and the clause stays empty, so callers append
            // nothing and pass no parameters.
            paras = null;
            if (alStrSql.Count != 0)
            {
                // For example, msgId 3 and flag 0 give " where m.ID=@msgId and m.Flag=@flag". The
                // leading space lets it follow the JOIN text directly.
                sqlWhere = " where " + string.Join(" and ", alStrSql.ToArray("".GetType()) as string[]);
                paras = alSqlPara.ToArray(para.GetType()) as SqlParameter[];
            }

            return sqlWhere;
        }

        /// <summary>
        /// 查询留言
        /// </summary>
        internal static DataTable GetMessages(string userName, string subject, string content, int orderId,
                    string ctStart, string ctEnd, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            SqlParameter[] paras = null;
            // -1 turns off the message-ID filter. Unlike the other overload, the string filters
            // are not HTML-encoded here.
            string sqlWhere = GetCondition(-1, userName, subject, content, orderId, ctStart, ctEnd, flag, out paras);

            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.Append("SELECT * FROM (");
            // pageStartIndex is 1-based. Start 11 with size 10 gives TOP 20 and RowNumber>10,
            // which is rows 11 to 20.
            sqlSelect.AppendFormat("SELECT TOP {0} ", pageStartIndex + pageSize - 1);
            sqlSelect.Append(" ROW_NUMBER() OVER (ORDER BY OrderID ASC, CreateTime DESC) AS RowNumber,m.*, u.UserName,");
            // Reply count, last replier and last reply time count only replies with Flag = 0 whose
            // author has Flag = 0.
            sqlSelect.Append(" (SELECT COUNT(*) FROM [MessageReply] AS mr INNER JOIN Users AS u ON u.Flag = 0 ");
            sqlSelect.Append(" AND u.ID = mr.UserID WHERE mr.MsgID = m.ID AND mr.Flag = 0) AS ReplyCount,");
            sqlSelect.Append(" (SELECT TOP 1 u.UserName FROM [MessageReply] AS mr INNER JOIN Users AS u ON u.Flag = 0 ");
            sqlSelect.Append(" AND u.ID = mr.UserID WHERE  mr.MsgID = m.ID AND mr.Flag = 0 ORDER BY mr.CreateTime DESC) AS LastReplyUser,");
            sqlSelect.Append(" (SELECT TOP 1 mr.CreateTime FROM [MessageReply] AS mr INNER JOIN Users AS u ON u.Flag = 0 ");
            sqlSelect.Append(" AND u.ID = mr.UserID WHERE  mr.MsgID = m.ID AND mr.Flag = 0 ORDER BY mr.CreateTime DESC) AS LastReplyTime");
            // This inner join drops messages whose author's Flag is not 0.
            sqlSelect.Append(" FROM [Message] AS m INNER JOIN Users AS u ON u.Flag = 0 AND u.ID = m.UserID ");
            // sqlWhere sits inside the subquery, so filters apply before rows are numbered.
            sqlSelect.AppendFormat(" {0}) as tmpTable where RowNumber>{1}", sqlWhere,pageStartIndex-1);

            // The count repeats the same join and where clause, so recordNum is the size of the
            // whole filtered set, not of the page.
            StringBuilder sqlCount = new StringBuilder("SET NOCOUNT ON;");
            sqlCount.Append("SELECT COUNT(*) AS RecordNum FROM [Message] AS m INNER JOIN Users AS u ON u.Flag = 0 AND u.ID = m.UserID ");
            sqlCount.Append(sqlWhere);
            // One parameter array is shared by the page statement and the count statement.
            DataTable dt = ExpandDalControl.GetPageList(sqlSelect, sqlCount, paras, out recordNum);
            return dt;
        }

        /// <summary>
        /// 从指定表查询数据
        /// </summary>
        /// <param name="where">要查询的条件（注意加where）</param>
        /// <param name="tableName">要查询的表名</param>
        /// <param name="order">排序字符（多个字段以“,”分开）</param>
        /// <param name="pageStartIndex">起始数据索引值(第几位开始)</param>
        /// <param name="pageSize">每页数据量</param>
        /// <param name="isRepeatTotal">是否需要重新统计总数</param>
        /// <param name="recordNum">记录总数</param>
        /// <returns></returns>
        internal static DataTable GetTableInfo(string where, string tableName,string order, int pageStartIndex, int pageSize, bool isRepeatTotal, out int recordNum)
        {
            // No parameters are used: where, tableName and order are spliced in as text. where
            // must be empty or start with "where".
            SqlParameter[] paras = null;
            StringBuilder sqlSelect = new StringBuilder("SET NOCOUNT ON;");
            sqlSelect.Append("SELECT * FROM (");
            // Same window arithmetic as GetMessages: start 1 with size 20 gives TOP 20 and
            // RowNumber>0.
            sqlSelect.AppendFormat("SELECT TOP {0} ", pageStartIndex + pageSize - 1);
            sqlSelect.AppendFormat(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNumber, *", order);

            sqlSelect.AppendFormat("   FROM {0} ", tableName);
            sqlSelect.AppendFormat(" {0}) as tmpTable where RowNumber>{1}", where, pageStartIndex - 1);

            StringBuilder sqlCount = new StringBuilder("SET NOCOUNT ON;");
            // The total is counted only on the first page or when isRepeatTotal is true. Otherwise
            // the count statement returns 0, so recordNum is 0.
            if (isRepeatTotal || pageStartIndex == 1)
            {
                sqlCount.AppendFormat("SELECT COUNT(*) AS RecordNum FROM {0} ", tableName);
                sqlCount.Append(where);
            }
            else
                sqlCount.AppendFormat("SELECT 0 AS RecordNum  ");
            DataTable dt = ExpandDalControl.GetPageList(sqlSelect, sqlCount, paras, out recordNum);
            return dt;
        }

        //取用户的留言
        internal static DataTable GetMessages(int msgId, string userName, string subject, string content, int orderId,
                    string ctStart, string ctEnd, int flag)
        {
            SqlParameter[] paras = null;
            // String filters are HTML-encoded before matching, so subject "a<b" is searched as
            // "a&lt;b"; a null value stays null and adds no filter.
            string userNameEncoding = HttpUtility.HtmlEncode(userName);
            string subjectEncoding = HttpUtility.HtmlEncode(subject);
            string contentEncoding = HttpUtility.HtmlEncode(content);
            string sqlWhere = GetCondition(msgId, userNameEncoding, subjectEncoding, contentEncoding, orderId, ctStart, ctEnd, flag, out paras);

            StringBuilder sqlSel = new StringBuilder("SET NOCOUNT ON;");
            // Shows the user's UserName when FromType is 0 and the Name column otherwise.
            sqlSel.Append("SELECT m.*, (case when u.FromType = 0 then u.UserName else u.Name end ) AS UserName FROM [Message] AS m INNER JOIN Users AS u ON u.Flag = 0 AND u.ID = m.UserID ");
            sqlSel.Append(sqlWhere);
            sqlSel.Append(" ORDER BY OrderID ASC, CreateTime DESC ");
            // Unpaged: every matching row loads into one DataTable.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, sqlSel, paras);
            return dt;
        }

        /// <summary>
        /// 查询留言总数
        /// </summary>
        internal static int GetMsgCount()
        {
            StringBuilder sqlCount = new StringBuilder("SET NOCOUNT ON;");
            // Counts only messages with Flag = 0 whose author has Flag = 0; no filters apply.
            sqlCount.Append("SELECT COUNT(*) AS RecordNum FROM [Message] AS m INNER JOIN Users AS u ON u.Flag = 0 AND m.Flag = 0 AND u.ID = m.UserID ");
            object obj = SQLPlus.ExecuteScalar(CommandType.Text, sqlCount);
            return Convert.ToInt32(obj);
        }

    }
}
