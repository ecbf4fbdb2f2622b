/*
 * Data access for the organisation table P_Auth_ORG and its role link table P_Auth_ORG_Role. Reads
 * return the first table of the result, or a scalar count. Role links are written in two steps:
 * DeleteOldRoleData clears an organisation's links, and SaveORG_Role inserts a batch of new ones.
 * SaveORG_Role only inserts, so links that already exist stay in place unless they are cleared
 * first. Only CheckDeptParentId supports an Oracle database; the other methods use SQL Server
 * parameter syntax.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System.Collections.Generic;
using System.Text;

namespace Web.SendFile.DataAccess
{
    /// <summary>
    /// 机构管理
    /// </summary>
    public class DALColumns : DataAccessBase
    { 
        /// <summary>
        /// 验证父节点是否存在子节点
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        internal DataTable CheckDeptParentId(string parentId)
        {
            // Both branches bind a single Parent_ID parameter. The parameter type and SQL text
            // match the placeholder style of the configured database.
            DbParameter[] para;
            string strSql = string.Empty;
            if (DBHelper.database is OracleDatabase)
            {
                para = new DbParameter[1];
                para[0] = new System.Data.OracleClient.OracleParameter("Parent_ID", parentId);
                strSql = @"SELECT * FROM P_Auth_ORG where Parent_ID=:Parent_ID ";
            }
            else
            {
                para = new SqlParameter[1];
                para[0] = new SqlParameter("@Parent_ID", parentId);
                strSql = @"SELECT * FROM P_Auth_ORG where Parent_ID=@Parent_ID ";
            }

            // The rows are the direct children of parentId, so an empty table means the node has
            // no children.
            return DBHelper.ExecuteDataSet(strSql, para).Tables[0];
        }
        /// <summary>
        /// 获取当前机构信息
        /// </summary>
        /// <param name="ORG_ID"></param>
        /// <returns></returns>
        internal DataTable GetORGInfo(string ORG_ID)
        {
            string strSql = @" SELECT * FROM P_Auth_ORG where ORG_ID = @ORG_ID";
            // A null ORG_ID is bound as an empty string and returns an empty table.
            DbParameter[] para = new SqlParameter[] { new SqlParameter("@ORG_ID", ORG_ID ?? string.Empty) };

            return DBHelper.ExecuteDataSet(strSql, para).Tables[0];
        }
        /// <summary>
        /// 获取所有机构信息
        /// </summary>
        /// <returns></returns>
        internal DataTable GetAllOrgData()
        {
            string strSql = @"SELECT * FROM P_Auth_ORG ";

            return DBHelper.ExecuteDataSet(strSql).Tables[0];
        }
        /// <summary>
        /// 获取机构记录数
        /// </summary>
        /// <returns></returns>
        internal int IsParentID()
        {
            string strSql = "SELECT COUNT(*) FROM P_Auth_ORG";

            // Despite its name, this counts every organisation row, with no parent filter. The
            // scalar is parsed through its string form.
            int count = int.Parse(DBHelper.ExecuteScalar(strSql).ToString());
            return count;
        }
        /// <summary>
        /// 删除当前机构与角色的关系表前数据
        /// </summary>
        /// <param name="ORG_ID"></param>
        internal void DeleteOldRoleData(string ORG_ID)
        {
            string strSql = @" DELETE FROM P_Auth_ORG_Role where ORG_ID = @ORG_ID";
            DbParameter[] para = new SqlParameter[] { new SqlParameter("@ORG_ID", ORG_ID ?? string.Empty) };

            // Removes every role link for the organisation; the affected row count is ignored.
            DBHelper.ExecuteSql(strSql, para);
        }

        /// <summary>
        /// 保存机构-角色表的数据
        /// </summary>
        /// <param name="listRole_ID"></param>
        /// <param name="ORG_ID"></param>
        internal void SaveORG_Role(List<string> listRole_ID, string ORG_ID)                
        {
            StringBuilder strBuilder = new StringBuilder();
            List<DbParameter> paraList = new List<DbParameter>();
            paraList.Add(new SqlParameter("@ORG_ID", ORG_ID ?? string.Empty));
            int index = 0;
    
            foreach (string Role_ID in listRole_ID)
            {
                // Each role gets its own numbered parameter, while @ORG_ID is shared. For two
                // roles the batch has two INSERTs using @Role_ID0 and @Role_ID1. VALUES has no
                // column list, so role then organisation must match the table's column order.
                string strSql = @" INSERT INTO P_Auth_ORG_Role VALUES(@Role_ID" + index + ",@ORG_ID); \n ";
                strBuilder.Append(strSql);
                paraList.Add(new SqlParameter("@Role_ID" + index, Role_ID ?? string.Empty));
                index++;
            }
            // An empty role list builds no SQL, and the method returns without touching the
            // database.
            if (!string.IsNullOrEmpty(strBuilder.ToString()))
            {
                DBHelper.ExecuteSql(strBuilder.ToString(), paraList.ToArray()); 
            }
        }
    }
}
