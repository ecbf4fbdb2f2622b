/*
 * Returns the culture-specific description of a child edit window and caches each ID and culture
 * pair in a process-wide dictionary. The one-argument overload fills in the current thread's
 * culture name from Common.GetCurrentCultureName. The two-argument overload gives CacheHelper.Get
 * a lookup delegate, a database read delegate and a store delegate, in the same pattern as
 * ChildEditTotalAccess. The read resolves IChildEditTotalRes and maps the first row with
 * FillChildEditTotalResInfo; it yields null when the query returns no rows.
 */
using System;
using System.Collections.Generic;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 子窗体信息资源字典访问类
    /// </summary>
    public static class ChildEditTotalResAccess
    {
        /// <summary>
        /// Keyed by the trimmed ID, a dot, then the trimmed culture; for example, "CE01" and
        /// "en-US" give "CE01.en-US". Created on the first call.
        /// </summary>
        private static Dictionary<string, ChildEditTotalResInfo> dicChildEditTotalResInfo = null;

        /// <summary>
        /// 获取子窗体信息的资源字典数据
        /// </summary>
        /// <param name="childEditID"></param>
        /// <returns>返回子窗体资源信息</returns>
        internal static ChildEditTotalResInfo GetChildEditTotalResInfo(string childEditID)
        {
            // Under the invariant culture the name is "", so the key ends in a bare dot, as in
            // "CE01.".
            return GetChildEditTotalResInfo(childEditID, Common.GetCurrentCultureName());
        }

        /// <summary>
        /// 获取子窗体信息的资源字典数据
        /// </summary>
        /// <param name="childEditID"></param>
        /// <param name="culture"></param>
        /// <returns>返回子窗体资源信息</returns>
        internal static ChildEditTotalResInfo GetChildEditTotalResInfo(string childEditID, string culture)
        {
            if (dicChildEditTotalResInfo == null)
            {
                dicChildEditTotalResInfo = new Dictionary<string, ChildEditTotalResInfo>();
            }
            return CacheHelper.Get<ChildEditTotalResInfo>(delegate(out ChildEditTotalResInfo data)
                {
                    // All three delegates rebuild the key in the same way, so any change to its
                    // format must be made in each of them.
                    if (dicChildEditTotalResInfo.ContainsKey(childEditID.Trim() + "." + culture.Trim()))
                    {
                        data = dicChildEditTotalResInfo[childEditID.Trim() + "." + culture.Trim()];
                        return true;
                    }
                    else
                    {
                        data = null;
                        return false;
                    }
                },
                delegate()
                {
                    return GetChildEditTotalResInfoFromDB(childEditID.Trim(), culture.Trim());
                },
                delegate(ChildEditTotalResInfo data)
                {
                    // Add throws on an existing key, so this depends on running only after a
                    // lookup miss. A null read result is stored and then served as a cached null.
                    dicChildEditTotalResInfo.Add(childEditID.Trim() + "." + culture.Trim(), data);
                }
            );
        }

        /// <summary>
        /// 从数据库获取子窗口资源信息
        /// </summary>
        /// <param name="childEditID"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        internal static ChildEditTotalResInfo GetChildEditTotalResInfoFromDB(string childEditID, string culture)
        {
            ChildEditTotalResInfo childEditTotalResInfo = null;
            try
            {
                Services.IChildEditTotalRes iChildEditTotalRes = UContainer.Resolve<Services.IChildEditTotalRes>();
                // The cache delegate trims the arguments before passing them, but this method
                // passes them on as given, so direct callers must trim them themselves.
                IDataReader drInfo = iChildEditTotalRes.GetChildEditTotalResInfoReader(childEditID, culture);
                if (drInfo.Read())
                {
                    childEditTotalResInfo = FillChildEditTotalResInfo(drInfo);
                }
                drInfo.Close();
            }
            catch (Exception ex)
            {
                childEditTotalResInfo = null;
                throw ex;
            }
            return childEditTotalResInfo;
        }

        /// <summary>
        /// 实体填充
        /// </summary>
        /// <param name="pDRInfo"></param>
        /// <returns></returns>
        private static ChildEditTotalResInfo FillChildEditTotalResInfo(System.Data.IDataReader pDRInfo)
        {
            ChildEditTotalResInfo childEditTotalResInfo = new ChildEditTotalResInfo();
            try
            {
                childEditTotalResInfo = new ChildEditTotalResInfo();
                // Each column is copied only when it is not DBNull; otherwise the property keeps
                // the value a new ChildEditTotalResInfo starts with.
                if (pDRInfo["vChildEditID"] != DBNull.Value) childEditTotalResInfo.ChildEditID = pDRInfo["vChildEditID"].ToString().Trim();
                if (pDRInfo["vCulture"] != DBNull.Value) childEditTotalResInfo.Culture = pDRInfo["vCulture"].ToString().Trim();
                if (pDRInfo["vChildEditDesc"] != DBNull.Value) childEditTotalResInfo.ChildEditDesc = pDRInfo["vChildEditDesc"].ToString().Trim();
            }
            catch (Exception ex)
            {
                childEditTotalResInfo = null;
                throw ex;
            }
            return childEditTotalResInfo;
        }
    }
}
