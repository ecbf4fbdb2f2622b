/*
 * User data access built around a small condition builder. AddCondition appends a SQL fragment and
 * its SqlParameter only when a value is given, WhereText ANDs the fragments, and Query or Page run
 * them on cloned parameters. Login names sit in the openid column, and string filters are
 * HTML-encoded before comparison. Existence checks share Count, which excludes one ID and can be
 * limited to a role. Score queries read a derived table joining UserScore to Users, and DB_Survey
 * reuses AddCondition and Page.
 */
using HostControler;
using LogicLayer.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 用户数据访问（登录名存在openid列，字符串按HTML编码后存储）
    /// </summary>
    public class DB_Users : BaseDal
    {
        #region 登录

        /// <summary>
        /// 按登录名和密码摘要取得用户，没有则返回null
        /// </summary>
        internal static UsersInfo UserLogin(string userName, string pwd)
        {
            // flag<>1 excludes users with flag 1; TOP 1 with First returns one row at most, or
            // null when nothing matches.
            StringBuilder strSql = new StringBuilder("select top 1 * from Users where openid=@openid and Password=@pwd and flag<>1");
            // The login name is encoded before comparison, so "a&b" is matched as "a&amp;b"; pwd
            // is bound unchanged.
            SqlParameter[] prms = { new SqlParameter("@openid", HttpUtility.HtmlEncode(userName)), new SqlParameter("@pwd", pwd) };
            return First(ExpandDalControl.GetList<UsersInfo>(strSql, prms));
        }

        /// <summary>
        /// 按openid取得用户，没有则返回null
        /// </summary>
        internal static UsersInfo UserLoginByopenid(string openid)
        {
            StringBuilder strSql = new StringBuilder("select top 1 * from Users where openid=@openid and flag<>1");
            SqlParameter[] prms = { new SqlParameter("@openid", HttpUtility.HtmlEncode(openid)) };
            return First(ExpandDalControl.GetList<UsersInfo>(strSql, prms));
        }

        #endregion

        #region 是否存在

        internal static bool IsExistopenid(string openid)
        {
            // Excluded ID 0 leaves out only a row with ID 0, so in practice any user not flagged 1
            // holding this openid counts.
            return IsExistUserName(0, openid);
        }

        /// <summary>
        /// 登录名是否已被其他用户（ID不是id）使用
        /// </summary>
        internal static bool IsExistUserName(int id, string userName)
        {
            // When editing user 7, pass 7 so the user's own row does not count as a clash; for a
            // new user pass 0.
            return Count("openid=@value", HttpUtility.HtmlEncode(userName), id, -1) > 0;
        }

        internal static bool IsExistEmail(int userID, string email)
        {
            return Count("Email=@value", HttpUtility.HtmlEncode(email), userID, -1) > 0;
        }

        internal static bool IsExistEmail(int userId, string email, int roleID)
        {
            return Count("Email=@value", HttpUtility.HtmlEncode(email), userId, roleID) > 0;
        }

        static int Count(string condition, string value, int exceptId, int roleID)
        {
            StringBuilder strSql = new StringBuilder("select count(1) from Users where flag<>1 and " + condition + " and ID<>@id");
            if (roleID != -1)
            {
                strSql.Append(" and RoleID=@roleID");
            }
            SqlParameter[] prms = { new SqlParameter("@value", value), new SqlParameter("@id", exceptId), new SqlParameter("@roleID", roleID) };
            return Convert.ToInt32(SQLPlus.ExecuteScalar(CommandType.Text, strSql, prms));
        }

        #endregion

        #region 查询用户

        internal static UsersInfo GetUserViewInfoByID(int id)
        {
            StringBuilder strSql = new StringBuilder("select * from Users where ID=@id");
            return First(ExpandDalControl.GetList<UsersInfo>(strSql, new SqlParameter[] { new SqlParameter("@id", id) }));
        }

        internal static IList<UsersInfo> GetUsersByEmailAndRoleID(string username, string email, int roleID)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            where.Add("flag<>1");
            // One value is tested against both openid and UserName, so either the login name or
            // the display name matches.
            AddCondition(where, prms, "(openid=@openid or UserName=@openid)", "@openid", username);
            AddCondition(where, prms, "Email=@email", "@email", email);
            AddCondition(where, prms, "RoleID=@roleID", "@roleID", roleID == -1 ? null : (object)roleID);
            // Ordered by ID. With no filters it returns every user whose flag is not 1.
            return Query(where, prms);
        }

        /// <summary>
        /// 查询用户（参数为null或-1时不作条件）
        /// </summary>
        internal static IList<UsersInfo> GetQueryUsers(int roleId, string userName, string name, string email, string mobile, string regStartDate, string regEndDate, int flag)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            // -1 for the level means no level filter in this overload.
            UsersWhere(where, prms, roleId, -1, userName, name, email, mobile, regStartDate, regEndDate, flag);
            return Query(where, prms);
        }

        /// <summary>
        /// 分页查询用户，where为附加的SQL条件
        /// </summary>
        internal static IList<UsersInfo> GetQueryUsers(int roleId, int userslevelid, string userName, string where, string email, string mobile, string regStartDate, string regEndDate, int flag, int exceptUserId, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList conditions = new ArrayList();
            ArrayList prms = new ArrayList();
            // name is passed as null, so there is no Name filter here.
            UsersWhere(conditions, prms, roleId, userslevelid, userName, null, email, mobile, regStartDate, regEndDate, flag);
            // exceptUserId is boxed as an int and is never null, so this condition is always
            // added. A value of 0 excludes only ID 0.
            AddCondition(conditions, prms, "ID<>@exceptUserId", "@exceptUserId", exceptUserId);
            if (!string.IsNullOrEmpty(where))
            {
                conditions.Add(where);
            }
            return Page<UsersInfo>("Users", "ID desc", conditions, prms, pageStartIndex, pageSize, out recordNum);
        }

        static void UsersWhere(ArrayList where, ArrayList prms, int roleId, int userslevelid, string userName, string name, string email, string mobile, string regStartDate, string regEndDate, int flag)
        {
            // -1 becomes null so AddCondition skips it, while 0 is kept as a real filter value.
            AddCondition(where, prms, "RoleID=@roleID", "@roleID", roleId == -1 ? null : (object)roleId);
            AddCondition(where, prms, "UsersLevelID=@usersLevelID", "@usersLevelID", userslevelid == -1 ? null : (object)userslevelid);
            AddCondition(where, prms, "openid like '%'+@openid+'%'", "@openid", userName);
            AddCondition(where, prms, "Name like '%'+@name+'%'", "@name", name);
            AddCondition(where, prms, "Email like '%'+@email+'%'", "@email", email);
            AddCondition(where, prms, "Mobile like '%'+@mobile+'%'", "@mobile", mobile);
            AddCondition(where, prms, "Regdate>=@regStart", "@regStart", regStartDate);
            AddCondition(where, prms, "Regdate<=@regEnd", "@regEnd", regEndDate);
            // As with the other ints, -1 skips the flag filter and any other value, 0 included,
            // filters on it.
            AddCondition(where, prms, "flag=@flag", "@flag", flag == -1 ? null : (object)flag);
        }

        /// <summary>
        /// 用户名（登录名）与用户编号的对照
        /// </summary>
        internal static Dictionary<string, int> GetUserDic()
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            // Only users whose flag is not 1.
            DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder("select ID, openid from Users where flag<>1"));
            foreach (DataRow dr in dt.Rows)
            {
                string key = Convert.ToString(dr["openid"]);
                // If two rows share an openid, the first one read is kept and later ones are
                // skipped, since Dictionary.Add throws on a duplicate key.
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, Convert.ToInt32(dr["ID"]));
                }
            }
            return dic;
        }

        #endregion

        #region 积分

        internal static IList<UserScoreInfo> GetQueryUserScore(int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            double totalscore;
            // Runs the full overload and discards its total.
            return GetQueryUserScore(userid, type, flag, start, end, pageStartIndex, pageSize, out recordNum, out totalscore);
        }

        /// <summary>
        /// 分页查询积分记录，totalscore为符合条件的积分合计
        /// </summary>
        internal static IList<UserScoreInfo> GetQueryUserScore(int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum, out double totalscore)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            // userName is null, so no UserName condition is added, and every remaining condition
            // names a column UserScore has.
            ScoreWhere(where, prms, null, userid, type, flag, start, end);
            StringBuilder sumSql = new StringBuilder("select sum(Score) from UserScore" + WhereText(where));
            // Cloned because Page binds prms again, and one SqlParameter cannot sit in two
            // commands' collections at once.
            object sum = SQLPlus.ExecuteScalar(CommandType.Text, sumSql, Clone(prms));
            // SUM over no rows gives NULL, which is mapped to 0.
            totalscore = (sum == null || sum == DBNull.Value) ? 0 : Convert.ToDouble(sum);
            return Page<UserScoreInfo>(ScoreView, "ID desc", where, prms, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 分页查询积分记录（带用户名，可按用户名查询）
        /// </summary>
        internal static IList<UserScoreInfo> GetQueryUserScoreAwards(string userName, int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList where = new ArrayList();
            ArrayList prms = new ArrayList();
            ScoreWhere(where, prms, userName, userid, type, flag, start, end);
            return Page<UserScoreInfo>(ScoreView, "ID desc", where, prms, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// Derived table aliased "us" so it can follow FROM. The inner join adds UserName to each
        /// score row and drops scores without a matching user.
        /// </summary>
        const string ScoreView = "(select s.ID, s.BankCard, s.BankName, s.CreateTime, s.Flag, s.RelID, s.Score, s.trade_no, s.transaction_id, s.Type, s.UserID, u.UserName from UserScore as s inner join Users as u on s.UserID=u.ID) as us";

        static void ScoreWhere(ArrayList where, ArrayList prms, string userName, int userid, int type, int flag, string start, string end)
        {
            // Unqualified column names, resolved against the ScoreView columns.
            AddCondition(where, prms, "UserName like '%'+@userName+'%'", "@userName", userName);
            AddCondition(where, prms, "UserID=@userID", "@userID", userid == -1 ? null : (object)userid);
            AddCondition(where, prms, "Type=@type", "@type", type == -1 ? null : (object)type);
            AddCondition(where, prms, "Flag=@flag", "@flag", flag == -1 ? null : (object)flag);
            AddCondition(where, prms, "CreateTime>=@start", "@start", start);
            AddCondition(where, prms, "CreateTime<=@end", "@end", end);
        }

        #endregion

        #region 公共

        internal static void AddCondition(ArrayList where, ArrayList prms, string condition, string name, object value)
        {
            // Skips null and empty strings; 0 and other non-string values are still added.
            if (value == null || (value is string && ((string)value).Length == 0))
            {
                return;
            }
            where.Add(condition);
            // Strings are HTML-encoded before binding, so "Tom & Jerry" becomes "Tom &amp; Jerry";
            // other types are bound as they are.
            prms.Add(new SqlParameter(name, value is string ? HttpUtility.HtmlEncode((string)value) : value));
        }

        internal static string WhereText(ArrayList where)
        {
            // An empty list gives "". Otherwise ["a", "b"] becomes " where a and b" with a leading
            // space.
            return where.Count == 0 ? "" : " where " + string.Join(" and ", (string[])where.ToArray(typeof(string)));
        }

        /// <summary>
        /// Fresh copies for each command keep the shared ArrayList reusable: a SqlParameter can
        /// belong to only one parameter collection at a time.
        /// </summary>
        internal static SqlParameter[] Clone(ArrayList prms)
        {
            SqlParameter[] arr = new SqlParameter[prms.Count];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = (SqlParameter)((ICloneable)prms[i]).Clone();
            }
            return arr;
        }

        static IList<UsersInfo> Query(ArrayList where, ArrayList prms)
        {
            StringBuilder strSql = new StringBuilder("select * from Users" + WhereText(where) + " order by ID");
            return ExpandDalControl.GetList<UsersInfo>(strSql, Clone(prms));
        }

        internal static IList<T> Page<T>(string table, string order, ArrayList where, ArrayList prms, int pageStartIndex, int pageSize, out int recordNum)
        {
            StringBuilder pageSql = new StringBuilder();
            // Rows are numbered over the filtered set first. Start 21 with size 10 then keeps
            // RowNumber 21 to 30, in order.
            pageSql.AppendFormat("select * from (select ROW_NUMBER() OVER (ORDER BY {0}) AS RowNumber, * from {1}{2}) as tmpTable", order, table, WhereText(where));
            pageSql.AppendFormat(" where RowNumber between {0} and {1} order by RowNumber", pageStartIndex, pageStartIndex + pageSize - 1);
            // The count uses the same table text and where clause, so recordNum covers all
            // matches. With ScoreView the count runs over the aliased derived table.
            StringBuilder recordSql = new StringBuilder("select count(1) from " + table + WhereText(where));
            // The same ArrayList feeds both statements, so the parameters are cloned once for the
            // pair.
            return ExpandDalControl.GetPageList<T>(pageSql, recordSql, Clone(prms), out recordNum);
        }

        static UsersInfo First(IList<UsersInfo> list)
        {
            return list.Count > 0 ? list[0] : null;
        }

        #endregion
    }
}
