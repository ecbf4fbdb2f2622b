/*
 * Static role operations for the business layer. Reads go to DB_Role or to a parameterized query
 * through ExpandDalControl. Add and update HTML-encode RoleName on the caller's object before
 * handing it to BaseDalControl.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using HostControler;
using LogicLayer.DAL;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 角色（角色名以 HTML 编码保存，与 DB_Role 的比较一致）
    /// </summary>
    public class Role
    {
        /// <summary>
        /// 有效角色，roleName 不为空时按名称模糊查询
        /// </summary>
        public static IList<RoleInfo> GetRoles(string roleName)
        {
            return DB_Role.GetRoles(roleName, 0);
        }

        /// <summary>
        /// 按ID取角色，不存在时返回 null
        /// </summary>
        public static RoleInfo GetRoleById(int roleId)
        {
            SqlParameter[] prms = { new SqlParameter("@roleId", roleId) };
            IList<RoleInfo> list = ExpandDalControl.GetList<RoleInfo>(new StringBuilder("select * from Role where ID=@roleId"), prms);
            // ID is matched by equality, so only the first row matters; an empty list yields null.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 除 roleId 外是否已有同名的有效角色
        /// </summary>
        public static bool IsExistRoleName(int roleId, string roleName)
        {
            return DB_Role.IsExistRoleName(roleId, roleName);
        }

        /// <summary>
        /// 新增角色，返回新角色ID（失败为0）
        /// </summary>
        public static int AddRole(RoleInfo role)
        {
            // Encoding changes the passed object in place: "A&B" is stored and left on role as
            // "A&amp;B". Passing an already encoded name encodes it again, giving "A&amp;amp;B".
            role.RoleName = HttpUtility.HtmlEncode(role.RoleName);
            return BaseDalControl.Insert(role);
        }

        /// <summary>
        /// Same in-place encoding as AddRole, so updated names are written in the same form as
        /// added ones; the bool comes straight from BaseDalControl.Update.
        /// </summary>
        public static bool UpdateRole(RoleInfo role)
        {
            role.RoleName = HttpUtility.HtmlEncode(role.RoleName);
            return BaseDalControl.Update(role);
        }

        /// <summary>
        /// 删除角色及其用户（置删除标志）
        /// </summary>
        public static bool DelRole(int roleId)
        {
            return DB_Role.DelRole(roleId);
        }
    }
}
