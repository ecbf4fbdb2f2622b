/*
 * Writes function-role rows. Authorization replaces one role's rows, UserExpandPermConfig replaces
 * one user's extra grants and removals, and DeleteFuncRolesByFuncId removes a function's rows.
 * Both replace methods take the role or user from the first item, delete first and then insert.
 * They stop at the first failed insert, so the items before it stay saved and the rest are
 * missing.
 */
using System;
using System.Collections.Generic;
using HostControler;
using LogicLayer.DAL;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 功能角色关系：角色的功能（UserID 为空），用户另加（Type 1）或去掉（Type 2）的功能
    /// </summary>
    public class FunctionRole
    {
        /// <summary>
        /// 给角色授权：list 中的功能替换该角色原有的功能（list 为空时无从知道角色，返回 false）
        /// </summary>
        public static bool Authorization(IList<FunctionRoleInfo> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            // Only the first item's role is cleared, though each item's own RoleID is what gets
            // inserted.
            DB_FunctionRole.DeleteFuncRolesByRoleId(list[0].RoleID);
            foreach (FunctionRoleInfo info in list)
            {
                // The new row copies only FunctionID and RoleID, so any UserID or Type on the
                // incoming item is dropped.
                FunctionRoleInfo row = new FunctionRoleInfo();
                row.FunctionID = info.FunctionID;
                row.RoleID = info.RoleID;
                if (BaseDalControl.Insert(row) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 用户的权限另行配置：list 中的增减项替换该用户原有的增减项（list 为空时无改动）
        /// </summary>
        public static bool UserExpandPermConfig(IList<FunctionRoleInfo> list)
        {
            if (list == null || list.Count == 0)
            {
                // An empty list returns true and deletes nothing, so it cannot clear a user's
                // existing settings.
                return true;
            }
            DB_FunctionRole.DeleteFuncRolesByUserId(list[0].UserID);
            foreach (FunctionRoleInfo info in list)
            {
                // Unlike Authorization, the item is inserted as given, keeping its UserID and
                // Type.
                if (BaseDalControl.Insert(info) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 删除功能的所有授权
        /// </summary>
        public static bool DeleteFuncRolesByFuncId(int funcId)
        {
            return DB_FunctionRole.DeleteFuncRolesByFuncId(funcId);
        }
    }
}
