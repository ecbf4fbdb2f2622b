/*
 * Manages the Functions menu tree and works out each user's menu from role grants plus per-user
 * additions and removals. GetMenusByUserId resolves granted IDs in SQL, then walks ParentID links
 * in memory so every ancestor of a granted item is included. GetFunctionsByUserId reuses that
 * result. The tree queries skip a row whose FunctionID equals its ParentID, so such a row is never
 * its own child. Insert and Update share Fill for checks and report a message through the ref
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 功能（菜单）
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// 用户的菜单：角色的功能，加上用户另加的（Type 1）、去掉用户去掉的（Type 2），连同它们的上级
        /// </summary>
        public static IList<FunctionsInfo> GetMenusByUserId(int userId)
        {
            SqlParameter[] prms = { new SqlParameter("@userId", userId) };
            // The first part takes the role's grants (UserID null) minus the user's Type 2
            // removals. The union adds the user's Type 1 additions and also removes duplicates.
            StringBuilder sql = new StringBuilder("select distinct fr.FunctionID from FunctionRole fr inner join Users u on u.RoleID=fr.RoleID ");
            sql.Append("where u.ID=@userId and fr.UserID is null and fr.FunctionID not in (select FunctionID from FunctionRole where UserID=@userId and Type=2) ");
            sql.Append("union select FunctionID from FunctionRole where UserID=@userId and Type=1");
            // The HashSet starts with the granted IDs and is grown by the ancestor walk below.
            HashSet<int> ids = new HashSet<int>(ExpandDalControl.GetList<FunctionRoleInfo>(sql, prms).Select(f => f.FunctionID));
            IList<FunctionsInfo> all = ExpandDalControl.GetList<FunctionsInfo>(new StringBuilder("select * from Functions"), null);
            Dictionary<int, FunctionsInfo> byId = all.ToDictionary(f => f.FunctionID);
            // The set is copied to a list because the loop adds to it while iterating.
            foreach (int id in ids.ToList())
            {
                FunctionsInfo parent;
                // Climbs ParentID links until a parent is missing or already in the set. Add
                // returning false stops the climb, so shared ancestors are walked once and a
                // ParentID cycle cannot loop forever. Example: with 7→3→1→0 and no function 0,
                // granted 7 adds 3 and 1, then stops at 0. A granted ID with no Functions row
                // starts at 0.
                for (int pid = byId.ContainsKey(id) ? byId[id].ParentID : 0; byId.TryGetValue(pid, out parent) && ids.Add(pid); pid = parent.ParentID)
                {
                }
            }
            // Keeps the row order of the Functions query and drops granted IDs that have no
            // Functions row.
            return all.Where(f => ids.Contains(f.FunctionID)).ToList();
        }

        /// <summary>
        /// parentId 下第一个有地址的菜单（先子后孙）
        /// </summary>
        public static FunctionsInfo GetFirstMenu(IList<FunctionsInfo> menus, int parentId)
        {
            // Searches depth-first in list order. A child with a URL is returned at once, and a
            // child without one is searched recursively. The next sibling is tried only if that
            // subtree has no URL. Returns null when nothing under parentId has a URL.
            foreach (FunctionsInfo menu in menus.Where(m => m.ParentID == parentId && m.FunctionID != parentId))
            {
                FunctionsInfo first = string.IsNullOrEmpty(menu.URL) ? GetFirstMenu(menus, menu.FunctionID) : menu;
                if (first != null)
                {
                    return first;
                }
            }
            return null;
        }
            /// <summary>
        /// parentId 的子功能，按序号
        /// </summary>
        public static IList<FunctionsInfo> GetFunctionsByParentId(int parentId)
        {
            SqlParameter[] prms = { new SqlParameter("@parentId", parentId) };
            return ExpandDalControl.GetList<FunctionsInfo>(new StringBuilder("select * from Functions where ParentID=@parentId and FunctionID<>@parentId order by OrderID,FunctionID"), prms);
        }

        /// <summary>
        /// functionId 及其所有下级，按树的先后排列，名称前按层级缩进（供下拉框选上级）
        /// </summary>
        public static IList<FunctionsInfo> GetFuncTreeByFunctionId(int functionId)
        {
            List<FunctionsInfo> tree = new List<FunctionsInfo>();
            SqlParameter[] prms = { new SqlParameter("@functionId", functionId) };
            IList<FunctionsInfo> self = ExpandDalControl.GetList<FunctionsInfo>(new StringBuilder("select * from Functions where FunctionID=@functionId"), prms);
            if (self.Count > 0)
            {
                tree.Add(self[0]);
                // Direct children start at level 1, so each gets one full-width space before its
                // name.
                AddChildren(tree, functionId, 1);
            }
            return tree;
        }

        private static void AddChildren(List<FunctionsInfo> tree, int parentId, int level)
        {
            // Each call runs one query, so building the tree costs one child query per node.
            foreach (FunctionsInfo child in GetFunctionsByParentId(parentId))
            {
                // Prefixes level full-width spaces, so a grandchild at level 2 gets two. The name
                // is changed on the returned object itself.
                child.FunctionName = new string('　', level) + child.FunctionName;
                tree.Add(child);
                AddChildren(tree, child.FunctionID, level + 1);
            }
        }

        /// <summary>
        /// 没有下级的功能（权限只保存在叶子节点上）
        /// </summary>
        public static IList<FunctionsInfo> GetAllLeafNodes()
        {
            // A leaf is a function that no other row names as its parent; a row whose ParentID is
            // its own ID does not count as its own child.
            return ExpandDalControl.GetList<FunctionsInfo>(new StringBuilder("select * from Functions f where not exists (select 1 from Functions c where c.ParentID=f.FunctionID and c.FunctionID<>f.FunctionID) order by OrderID,FunctionID"), null);
        }

        /// <summary>
        /// 角色拥有的功能ID（字符串）
        /// </summary>
        public static ArrayList GetFunctionsByRoleId(int roleId)
        {
            ArrayList ids = new ArrayList();
            // IDs are strings here, but GetFunctionsByUserId returns ints.
            foreach (FunctionRoleInfo fr in DAL.DB_FunctionRole.GetFuncRoleByRoleId(roleId))
            {
                ids.Add(fr.FunctionID.ToString());
            }
            return ids;
        }

        /// <summary>
        /// 用户实际拥有的功能ID（整数）：角色的，加上另加的，去掉去掉的
        /// </summary>
        public static ArrayList GetFunctionsByUserId(int userId)
        {
            // Includes the ancestors added by GetMenusByUserId, not only the direct grants.
            return new ArrayList(GetMenusByUserId(userId).Select(f => f.FunctionID).ToList());
        }

        /// <summary>
        /// 添加功能，result 为提示信息
        /// </summary>
        public static bool Insert(string name, string description, string url, string expandUrl, string imagePath, string parentId, string orderId, bool isDisplay, ref string result)
        {
            FunctionsInfo info = new FunctionsInfo();
            // On failure, Fill has already put the reason in result and nothing is written.
            if (!Fill(info, name, description, url, expandUrl, imagePath, parentId, orderId, isDisplay, ref result))
            {
                return false;
            }
            // Any positive return from Insert counts as success.
            bool ok = BaseDalControl.Insert(info) > 0;
            result = ok ? "添加成功！" : "添加失败！";
            return ok;
        }

        /// <summary>
        /// 修改功能，imagePath 为空时清除图片，result 为提示信息
        /// </summary>
        public static bool Update(int functionId, string name, string description, string url, string expandUrl, string imagePath, string parentId, string orderId, bool isDisplay, ref string result)
        {
            FunctionsInfo info = new FunctionsInfo();
            info.FunctionID = functionId;
            if (!Fill(info, name, description, url, expandUrl, imagePath, parentId, orderId, isDisplay, ref result))
            {
                return false;
            }
            bool ok = BaseDalControl.Update(info);
            result = ok ? "修改成功！" : "修改失败！";
            return ok;
        }

        private static bool Fill(FunctionsInfo info, string name, string description, string url, string expandUrl, string imagePath, string parentId, string orderId, bool isDisplay, ref string result)
        {
            int pid, order;
            // A whitespace-only name is rejected, and the stored name is trimmed.
            if (string.IsNullOrEmpty(name) || name.Trim() == string.Empty)
            {
                result = "功能名称不能为空！";
                return false;
            }
            // parentId must parse as an int, so an empty string or 'abc' fails.
            if (!int.TryParse(parentId, out pid))
            {
                result = "上级功能错误！";
                return false;
            }
            // An unparsable orderId is not an error; order stays 0.
            int.TryParse(orderId, out order);
            info.FunctionName = name.Trim();
            info.Description = description;
            info.IsDisplay = isDisplay ? 1 : 0;
            info.URL = url;
            info.ExpandURL = expandUrl;
            // Only a non-null imagePath is assigned. An empty string is stored as given, while
            // null leaves ImagePath at its default on the new object.
            if (imagePath != null)
            {
                info.ImagePath = imagePath;
            }
            info.ParentID = pid;
            info.OrderID = order;
            return true;
        }

        public static bool Delete(FunctionsInfo info)
        {
            return BaseDalControl.Delete(info);
        }

        /// <summary>
        /// Builds an object with only FunctionID set and deletes it through the overload above.
        /// </summary>
        public static bool Delete(int functionId)
        {
            FunctionsInfo info = new FunctionsInfo();
            info.FunctionID = functionId;
            return Delete(info);
        }

        /// <summary>
        /// 修改根节点（ParentID 为 0）的名称
        /// </summary>
        public static bool UpdateRoot(string rootName)
        {
            SqlParameter[] prms = { new SqlParameter("@name", rootName) };
            // Renames every row with ParentID 0, and returns true if at least one row changed.
            return SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, new StringBuilder("update Functions set FunctionName=@name where ParentID=0"), prms) > 0;
        }

        /// <summary>
        /// 功能或权限改动后：菜单每次从数据库读取，这里清掉本会话中缓存的菜单（"MenusOfCurUser"+用户ID）
        /// </summary>
        public static void UpdateUserMenu()
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            if (context == null || context.Session == null)
            {
                return;
            }
            // Keys are copied to a list first, because removing from Session while enumerating its
            // keys would throw. Only this request's session is cleared.
            foreach (string key in context.Session.Keys.Cast<string>().Where(k => k.StartsWith("MenusOfCurUser")).ToList())
            {
                context.Session.Remove(key);
            }
        }
    }
}
