/*
 * Holds the logged-in user's identity, organization, visible organization, privilege rows and role
 * rows as a serializable session object. Role lookups read the roles of the context held by
 * SessionContext.UserContext, not this instance's Roles. Privilege lookups read this instance's
 * Privileges. Both filter by the integer value of a TypeDiff member, and the public helpers ask
 * only for the WorkFlow type.
 */
using System;
using System.Data;
using System.Text;
using Framework.Core.Util;

namespace Framework.Core.Web.Session
{
    /// <summary>
    /// 用户会话上下文
    /// </summary>
    [Serializable]
    public class UserContext
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get;
            set;
        }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName
        {
            get;
            set;
        }
        /// <summary>
        /// 用户登录名
        /// </summary>
        public string LogonName
        {
            get;
            set;
        }
        /// <summary>
        /// 用户登录密码
        /// </summary>
        public string LogonPwd
        {
            get;
            set;
        }
        private string _logonPwd;
        /// <summary>
        /// 获取用户明文登录密码
        ///  </summary>
        /// <returns></returns>
        private string GetLogonPwd()
        {
            // A null or empty field yields string.Empty without calling
            // StringUtil.DecryptSymmetric. Any other value is decrypted on each call.
            if (!string.IsNullOrEmpty(_logonPwd))
            {
                return StringUtil.DecryptSymmetric(_logonPwd);
            }
            return string.Empty;
        }
        /// <summary>
        /// 组织机构ID
        /// </summary>
        public string OrganizationID
        {
            get;
            set;
        }


        /// <summary>
        /// 组织机构名称
        /// </summary>
        public string OrganizationName
        {
            get;
            set;
        }

        /// <summary>
        /// 可见组织ID
        /// </summary>
        public string VisibleOrgID
        {
            get;
            set;
        }

        /// <summary>
        /// 可见组织名称
        /// </summary>
        public string VisibleOrgName
        {
            get;
            set;
        }

        /// <summary>
        /// 权限
        /// </summary>
        public DSSession.ResourceDataTable Privileges
        {
            get;
            set;
        }

        public DSSession.RoleDataTable Roles
        {
            get;
            set;
        }


        public UserContext()
        {

        }

        /// <summary>
        /// UserID and OrganizationID are dereferenced with ToString, so a null value in either
        /// throws NullReferenceException, while a null name appends nothing. For example, UserID
        /// "u1", UserName "A", OrganizationID "o1" and OrganizationName "HQ" give
        /// "UserID:u1;UserName:A;OrgID:o1;OrgNameHQ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder returnVal = new StringBuilder();
            returnVal.Append("UserID:");
            returnVal.Append(UserID.ToString());
            returnVal.Append(";");
            returnVal.Append("UserName:");
            returnVal.Append(UserName);
            returnVal.Append(";");

            returnVal.Append("OrgID:");
            returnVal.Append(OrganizationID.ToString());
            returnVal.Append(";");
            returnVal.Append("OrgName");
            returnVal.Append(OrganizationName);

            return returnVal.ToString();
        }
        /// <summary>
        /// 根据角色类型获取角色ID数组
        /// </summary>
        /// <param name="roleType"></param>
        /// <returns></returns>
        private string[] GetRoleIDByType(TypeDiff roleType)
        {
            // Returns null when the session context has no Roles table, and an empty array when no
            // row matches the type.
            if (SessionContext.UserContext.Roles != null)
            {
                // The filter compares RoleType with the enum's integer value: a member whose value
                // is n produces "RoleType = n".
                DSSession.RoleRow[] arr = SessionContext.UserContext.Roles.Select("RoleType = " + Convert.ToInt32(roleType)) as DSSession.RoleRow[];
                string[] result = new string[arr.Length];
                int index = 0;
                foreach (DSSession.RoleRow rr in arr)
                {
                    result[index] = rr.RoleID;
                    index++;
                }
                return result;
            }
            return null;
        }
        
        /// <summary>
        /// 获取用户的所有的流程权限
        /// </summary>
        /// <returns></returns>
        public string[] GetUserWFRoles()
        {
            // Null means no role table is loaded, which callers must tell apart from an empty
            // array.
            return GetRoleIDByType(TypeDiff.WorkFlow);
        }      

        /// <summary>
        /// 获取流程权限
        /// </summary>
        /// <returns></returns>
        public DSSession.ResourceDataTable GetWFPrivilege()
        {
            // A new table is always returned, left empty when Privileges is null. Merge copies the
            // filtered rows into it, so callers can change the result without touching Privileges.
            DSSession.ResourceDataTable dt = new DSSession.ResourceDataTable();
            if (this.Privileges != null)
            {
                DataView dv = this.Privileges.DefaultView;
                // This sets RowFilter on the shared DefaultView of Privileges, so the filter stays
                // on that view after this method returns.
                dv.RowFilter = dt.ResTypeColumn.ColumnName + " = " + (int)TypeDiff.WorkFlow;
                dt.Merge(dv.ToTable());
            }
            return dt;
        }
    }
}
