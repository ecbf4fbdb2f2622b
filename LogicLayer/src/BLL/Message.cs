/*
 * Business-layer entry points for messages. The two paged queries pass their arguments straight to
 * DB_Message. The lookup, soft delete and pin-to-top methods build their own parameterized SQL or
 * entity and go through the shared data helpers. None of the methods keep state, and they can be
 * called in any order.
 */
using System;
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
    /// 留言、公告
    /// </summary>
    public class Message
    {
        /// <summary>
        /// 分页查询表或视图（where 含 "where"），recordNum 为总数
        /// </summary>
        public static DataTable GetTableInfo(string where, string tableName, string order, int pageStartIndex, int pageSize, ref int recordNum)
        {
            // Passes true for isRepeatTotal, so the total is counted on every page, and the out
            // count lands in the caller's ref variable.
            return DB_Message.GetTableInfo(where, tableName, order, pageStartIndex, pageSize, true, out recordNum);
        }

        /// <summary>
        /// 分页查询表或视图，isRepeatTotal 为 false 时只在第一页统计总数
        /// </summary>
        public static DataTable GetTableInfo(string where, string tableName, string order, int pageStartIndex, int pageSize, bool isRepeatTotal, out int recordNum)
        {
            return DB_Message.GetTableInfo(where, tableName, order, pageStartIndex, pageSize, isRepeatTotal, out recordNum);
        }

        /// <summary>
        /// 分页查询有效留言及其回复数、最后回复
        /// </summary>
        public static DataTable GetMessages(string userName, string subject, string content, string ctStart, string ctEnd, int pageStartIndex, int pageSize, ref int recordNum)
        {
            // Sends fixed values -1 and 0 for the two DB_Message arguments this overload does not
            // expose, so callers cannot change those filters.
            return DB_Message.GetMessages(userName, subject, content, -1, ctStart, ctEnd, 0, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 按ID取留言，不存在时返回 null
        /// </summary>
        public static MessageInfo GetMessageById(int msgId)
        {
            SqlParameter[] prms = { new SqlParameter("@msgId", msgId) };
            IList<MessageInfo> list = ExpandDalControl.GetList<MessageInfo>(new StringBuilder("select * from Message where ID=@msgId"), prms);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 删除留言（置删除标志）
        /// </summary>
        public static bool DelMessage(int msgId)
        {
            // Update receives a fresh entity that carries only the key and the new flag value.
            MessageInfo msg = new MessageInfo();
            msg.ID = msgId;
            msg.Flag = 1;
            return BaseDalControl.Update(msg);
        }

        /// <summary>
        /// 置顶：序号改为比现有最小的还小
        /// </summary>
        public static bool TopMessage(int msgId)
        {
            SqlParameter[] prms = { new SqlParameter("@msgId", msgId) };
            // The subquery reads the current minimum, and the row is set one lower. With OrderID
            // values 3, 5 and 8, the pinned row becomes 2, even if it already held the minimum.
            StringBuilder sql = new StringBuilder("update Message set OrderID=(select min(OrderID) from Message)-1 where ID=@msgId");
            return SQLPlus.ExecuteNonQuery(CommandType.Text, sql, prms) > 0;
        }
    }
}
