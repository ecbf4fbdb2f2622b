/*
 * Reads and writes replies to a message. The paged query builds its WHERE clause from optional
 * filters, numbers the matching non-deleted replies with ROW_NUMBER, and returns one page plus the
 * total count. Adding a reply also raises the message's ReplyCount and ReplyDate. Deletion sets
 * Flag to 1 instead of removing the row. Pinning gives a reply an OrderID below the others of the
 * same message, which the list sorts on first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using HostControler;
using LogicLayer.DAL;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 留言的回复
    /// </summary>
    public class MessageReply
    {
        /// <summary>
        /// 分页查询留言 msgId 的有效回复（含回复人），content、start、end 为空时不限
        /// </summary>
        public static DataTable GetMessageReplys(int msgId, string content, string start, string end, int pageStartIndex, int pageSize, ref int recordNum)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            where.Add("mr.Flag=0 and mr.MsgID=@msgId");
            prms.Add(new SqlParameter("@msgId", msgId));
            DB_Users.AddCondition(where, prms, "mr.Content like '%'+@content+'%'", "@content", content);
            DB_Users.AddCondition(where, prms, "mr.CreateTime>=@start", "@start", start);
            DB_Users.AddCondition(where, prms, "mr.CreateTime<@end", "@end", end);
            // The WHERE text uses only the mr alias, so it works in both the page query and the
            // count query, which has no Users join. This makes the total match the filtered set.
            string sqlWhere = " where " + string.Join(" and ", (string[])where.ToArray(typeof(string)));
            StringBuilder sql = new StringBuilder("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY mr.OrderID ASC, mr.CreateTime ASC) AS RowNumber, mr.*, u.UserName AS ReplyUserName");
            // RowNumber starts at 1 and the range is half-open. pageStartIndex 11 with pageSize 10
            // gives rows 11 to 20, so the first page needs pageStartIndex 1.
            sql.Append(" FROM MessageReply AS mr LEFT JOIN Users AS u ON u.ID = mr.UserID" + sqlWhere + ") AS tmp WHERE RowNumber>=@first AND RowNumber<@last");
            StringBuilder count = new StringBuilder("SELECT COUNT(*) FROM MessageReply AS mr" + sqlWhere);
            prms.Add(new SqlParameter("@first", pageStartIndex));
            prms.Add(new SqlParameter("@last", pageStartIndex + pageSize));
            return ExpandDalControl.GetPageList(sql, count, (SqlParameter[])prms.ToArray(typeof(SqlParameter)), out recordNum);
        }

        public static MessageReplyInfo GetMsgReplyById(int replyId)
        {
            SqlParameter[] prms = { new SqlParameter("@replyId", replyId) };
            IList<MessageReplyInfo> list = ExpandDalControl.GetList<MessageReplyInfo>(new StringBuilder("select * from MessageReply where ID=@replyId"), prms);
            // Returns null when no row has the ID. Deleted replies are still returned, because
            // Flag is not checked here.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 回复留言：reply 为“回复某人”的引导语，放在内容前；返回新回复ID
        /// </summary>
        public static int AddMsgReply(int msgId, int userId, string reply, string content)
        {
            MessageReplyInfo info = new MessageReplyInfo();
            info.MsgID = msgId;
            info.UserID = userId;
            // The lead-in and content are joined with an HTML line break, so 'Re:' and 'OK' become
            // 'Re:<br />OK'.
            info.Content = string.IsNullOrEmpty(reply) ? content : reply + "<br />" + content;
            info.Flag = 0;
            info.IsRead = 0;
            // New replies start at OrderID 0. Replies with equal OrderID fall back to CreateTime
            // order in the list query.
            info.OrderID = 0;
            info.CreateTime = DateTime.Now;
            int id = BaseDalControl.Insert(info);
            // ReplyCount is raised only when the insert returned a positive ID. The update's own
            // result is not checked.
            if (id > 0)
            {
                SqlParameter[] prms = { new SqlParameter("@msgId", msgId) };
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("update Message set ReplyCount=ReplyCount+1, ReplyDate=getdate() where ID=@msgId"), prms);
            }
            return id;
        }

        public static bool EditMsgReply(int replyId, string content, int orderId)
        {
            // A new object carries just the ID and the two fields to change.
            MessageReplyInfo info = new MessageReplyInfo();
            info.ID = replyId;
            info.Content = content;
            info.OrderID = orderId;
            return BaseDalControl.Update(info);
        }

        /// <summary>
        /// 删除回复（置删除标志）
        /// </summary>
        public static bool DelMsgReply(int replyId)
        {
            MessageReplyInfo info = new MessageReplyInfo();
            info.ID = replyId;
            info.Flag = 1;
            return BaseDalControl.Update(info);
        }

        /// <summary>
        /// 置顶：序号改为同一留言下最小的减一
        /// </summary>
        public static bool TopMsgReply(int replyId)
        {
            SqlParameter[] prms = { new SqlParameter("@replyId", replyId) };
            // The correlated subquery finds the smallest OrderID among replies to the same
            // message, deleted ones included. For example, orders 0, -1 and 3 make the pinned
            // reply -2. Pinning the lowest reply again lowers it by one more.
            StringBuilder sql = new StringBuilder("update MessageReply set OrderID=(select min(r.OrderID) from MessageReply r where r.MsgID=MessageReply.MsgID)-1 where ID=@replyId");
            return SQLPlus.ExecuteNonQuery(CommandType.Text, sql, prms) > 0;
        }
    }
}
