/*
 * Reads and deletes rows of the functionrole table, which links a function id either to a role or
 * to a single user. Rows with a null userid act as role-level entries, and rows with a userid are
 * per-user entries. Each method builds a parameterized SQL string that starts with set nocount on
 * and binds one integer parameter. Reads go to ExpandDalControl.GetList and deletes go to
 * SQLPlus.ExecuteNonQuery. The delete methods report success by comparing the returned count with
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using LogicLayer.Model;
using HostControler;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 功能角色关系
    /// </summary>
    public class DB_FunctionRole:BaseDal
    {
        #region 根据角色Id得到权限Id
        /// <summary>
        /// 根据角色Id得到权限Id
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        internal static IList<FunctionRoleInfo> GetFuncRoleByRoleId(int roleId)
        {
            // This runs before the query is built, and it is the only method in this class that
            // calls it.
            Hosts.CheckLoginHost2();
            StringBuilder strSql = new StringBuilder("set nocount on;");
            // The userid is null filter drops per-user rows that share this roleid, so only the
            // role's own entries come back.
            strSql.Append("select * from functionrole where roleid=@roleId and userid is null");

            SqlParameter[] prms = { 
                                new SqlParameter("@roleId", SqlDbType.Int)
            };
            prms[0].Value = roleId;
            IList<FunctionRoleInfo> fri = ExpandDalControl.GetList<FunctionRoleInfo>(strSql, prms);
            return fri;
        }

        /// <summary>
        /// 根据用户Id得到功能角色信息
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <returns></returns>
        internal static IList<FunctionRoleInfo> GetFuncRoleByUserId(Int32 userId)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            // This matches every row for the user whatever its roleid, sorted by the type column.
            strSql.Append("select * from functionrole where userid=@userId order by type");

            SqlParameter[] prms = { 
                                new SqlParameter("@userId", SqlDbType.Int)
            };
            prms[0].Value = userId;
            IList<FunctionRoleInfo> fri = ExpandDalControl.GetList<FunctionRoleInfo>(strSql, prms);
            return fri;
        }
        #endregion

        #region 根据角色ID删除所有的功能角色
        /// <summary>
        /// 根据角色ID删除所有的功能角色
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        internal static bool DeleteFuncRolesByRoleId(int roleId)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            // Per-user rows with this roleid stay in place, because only role-level rows are
            // deleted.
            strSql.Append("delete from functionrole where roleid=@roleId and userid is null");

            SqlParameter[] prms = { 
                                new SqlParameter("@roleId", SqlDbType.Int)
            };
            prms[0].Value = roleId;
            int value = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, prms);
            // Only a count of exactly zero gives false, and any other value, negative ones
            // included, gives true.
            return value == 0 ? false : true;
        }
        #endregion

        #region 根据用户Id删除功能配置
        /// <summary>
        /// 根据用户Id删除功能配置
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        internal static bool DeleteFuncRolesByUserId(int userId)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            // All of the user's rows are removed, whatever role each one is tied to.
            strSql.Append("delete from functionrole where userid=@userId");

            SqlParameter[] prms = { 
                new SqlParameter("@userId", SqlDbType.Int)
            };
            prms[0].Value = userId;
            int value = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, prms);
            return value == 0 ? false : true;
        }
        #endregion

        #region 根据功能Id删除所有的功能角色
        /// <summary>
        /// 根据功能Id删除所有的功能角色
        /// </summary>
        /// <param name="funcId"></param>
        /// <returns></returns>
        internal static bool DeleteFuncRolesByFuncId(int funcId)
        {
            StringBuilder strSql = new StringBuilder("set nocount on;");
            // There is no userid filter, so both role-level and per-user rows for the function are
            // deleted.
            strSql.Append("delete from functionrole where functionid=@funcId");

            SqlParameter[] prms = { 
                                      new SqlParameter("@funcId", SqlDbType.Int)
                                  };
            prms[0].Value = funcId;
            int value = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, prms);
            // This uses the same zero-count rule as the other delete methods.
            return value == 0 ? false : true;
        }
        #endregion
    }
}
