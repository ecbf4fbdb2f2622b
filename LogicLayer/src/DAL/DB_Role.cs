/*
 * Queries and soft-deletes rows of the Role table, where the lookups treat flag=0 as an active
 * role and DelRole sets flag=1. DelRole marks the role, and the Users rows whose RoleId points at
 * it, through one call to SQLPlus.RunSqlByTransation2. The lookup methods collect optional WHERE
 * fragments and their parameters in two parallel ArrayLists and join them only when at least one
 * filter is present. IsExistRoleName compares HTML-encoded names, while GetRoles and GetRoleByName
 * pass the name as given, so the same text can match differently in each method.
 */
using HostControler;
using LogicLayer.Model;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;
using System.Web;
using System.Data.SqlClient;
using Common;

namespace LogicLayer.DAL
{
    /// <summary>
	/// Summary description for DB_Role
	/// </summary>
    public class DB_Role : BaseDal
    {
        #region 删除角色,并把角色下的用户也删除

        /// <summary>
        /// 删除角色,并把角色下的用户也删除
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns>成功返回true,否则返回false</returns>
        internal static bool DelRole(int roleId)
        {
            // Nothing is physically removed, because both statements set flag=1, so the role and
            // its users drop out of queries that filter on flag=0.
            string[] strArray = {
                                    "update Users set flag=1 where RoleId=@roleId;"
                                    , "update Role set flag=1 where ID=@roleId;"
                                };
            // The statements and the parameter arrays are passed as two separate lists to a single
            // transactional call.
            List<SqlParameter[]> arysParams = new List<SqlParameter[]>();

            SqlParameter[] p1 =
                {
                    new SqlParameter("@roleId",SqlDbType.Int)
                };
            p1[0].Value = roleId;
            arysParams.Add(p1);

            SqlParameter[] p2 ={};
            arysParams.Add(p2);

            bool send = SQLPlus.RunSqlByTransation2(strArray, arysParams);
            return send;
        }
        #endregion

        #region 判断是否存在角色名

        /// <summary>
        /// 判断是否存在角色名
        /// </summary>
        /// <param name="roleId">角色Id</param>
        /// <param name="roleName">角色名</param>
        /// <returns>存在,则返回true,不存在返回false</returns>
        internal static bool IsExistRoleName(int roleId, string roleName)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            strSql.Append("select count(1) from Role ");            
            ArrayList alWhere = new ArrayList();
            ArrayList alParam = new ArrayList();
            SqlParameter prm = new SqlParameter();

            // This fragment is always added, so alWhere is never empty and the WHERE clause below
            // is always appended, which means removed roles never count as duplicates.
            alWhere.Add(" flag=0 ");

            // A nonzero roleId leaves that role out of the check, so saving a role under its
            // current name is not reported as a clash, while 0 checks against every active role.
            if (roleId!=0)
            {
                alWhere.Add(" Role.ID<>@roleId ");
                prm = new SqlParameter("@roleId", SqlDbType.Int);
                prm.Value = roleId;
                alParam.Add(prm);
            }

            if (!string.IsNullOrEmpty(roleName))
            {
                alWhere.Add(" Role.RoleName=@roleName ");
                prm = new SqlParameter("@roleName", SqlDbType.NVarChar);
                // The name is compared in HTML-encoded form, so stored names must have been
                // encoded the same way. For example, "a&b" is matched as "a&amp;b".
                prm.Value = HttpUtility.HtmlEncode(roleName);
                alParam.Add(prm);
            }

            SqlParameter[] cmdParms = null;
            if (alWhere.Count > 0)
            {
                // Each fragment carries its own spaces, so joining with a bare "and" still gives
                // valid SQL; for example, roleId 5 with name Admin yields where flag=0 and
                // Role.ID<>@roleId and Role.RoleName=@roleName.
                string aWhere = string.Join("and", alWhere.ToArray("".GetType()) as string[]);
                strSql.Append(" where" + aWhere);
                // prm starts as a new SqlParameter, so its type is valid here even when nothing
                // was added, which gives an empty array when roleId is 0 and roleName is empty.
                cmdParms = alParam.ToArray(prm.GetType()) as SqlParameter[];
            }

            object a = SQLPlus.ExecuteScalar(CommandType.Text, strSql, cmdParms);

            int result = 0;
            // A null scalar becomes an empty string, TryParse then fails and result stays 0, so
            // the method returns false.
            int.TryParse(a + "", out result);
            return result == 0 ? false : true;
        }
        #endregion

        #region 得到角色

        /// <summary>
        /// 得到角色
        /// </summary>
        /// <param name="roleName">角色名</param>
        /// <param name="flag">标志,-1表示不限</param>
        /// <returns></returns>
        internal static IList<RoleInfo> GetRoles(string roleName, int flag)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            strSql.Append("select * from Role ");
            ArrayList alWhere = new ArrayList();
            ArrayList alParam = new ArrayList();
            SqlParameter prm = new SqlParameter();
            if (!string.IsNullOrEmpty(roleName))
            {
                // This is a substring match and the name is not HTML-encoded here, so any % or _
                // in it still works as a LIKE wildcard.
                alWhere.Add("RoleName like '%'+@roleName+'%'");
                prm = new SqlParameter("@roleName", SqlDbType.NVarChar);
                prm.Value = roleName;
                alParam.Add(prm);
            }

            // A flag of -1 turns off the flag filter, so both active and removed roles are
            // returned.
            if (flag != -1)
            {
                alWhere.Add("Flag=@flag");
                prm = new SqlParameter("@flag", SqlDbType.Int);
                prm.Value = flag;
                alParam.Add(prm);
            }

            // When neither filter applies, no WHERE clause is added, cmdParms stays null and every
            // row of Role is returned.
            SqlParameter[] cmdParms = null;
            if (alWhere.Count > 0)
            {
                string aWhere = string.Join(" and ", alWhere.ToArray("".GetType()) as string[]);
                strSql.Append(" where " + aWhere);
                cmdParms = alParam.ToArray(prm.GetType()) as SqlParameter[];
            }

            IList<RoleInfo> rolInfos = ExpandDalControl.GetList<RoleInfo>(strSql, cmdParms);
            return rolInfos;
        }

        /// <summary>
        /// 根据角色名获取角色
        /// </summary>
        /// <param name="roleName">角色名</param>
        /// <returns>角色</returns>
        internal static RoleInfo GetRoleByName(string roleName)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            strSql.Append("select * from Role where RoleName=@roleName and flag=0");

            SqlParameter[] prms = { 
                                      new SqlParameter("@roleName", SqlDbType.NVarChar)
                                  };
            prms[0].Value = roleName;
            IList<RoleInfo> rolInfos = ExpandDalControl.GetList<RoleInfo>(strSql, prms);
            // Both zero matches and more than one active role with this name lead to a null
            // result.
            if (rolInfos.Count == 1)
            {
                return rolInfos[0];
            }
            return null;
        }
        #endregion
    }
}
