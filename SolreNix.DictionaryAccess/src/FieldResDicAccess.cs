/*
 * Supplies culture-specific field descriptions from a process-wide dictionary backed by the
 * IFieldResDic service. Entries are keyed by table code, field code and culture. Single-field
 * lookups go through CacheHelper.Get, with a lookup delegate, a read through GetFieldDicInfoFromDB
 * and a store delegate, as in the other access classes. The whole-table lookup always queries the
 * database, reuses any cached entry for each returned row and writes new rows into the same
 * dictionary. A later single-field lookup for one of those fields is therefore a hit. Both
 * overloads that omit the culture use the current thread's culture name.
 */
using System;
using System.Collections.Generic;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 表字段资源字典访问类
    /// </summary>
    public static class FieldResDicAccess
    {
        /// <summary>
        /// Keys are the trimmed table code, field code and culture joined by dots, such as
        /// "Orders.Amount.en-US". The dictionary is created by whichever method runs first.
        /// </summary>
        private static Dictionary<string, FieldResDicInfo> dicFieldResDicInfo = null;

        #region public接口
        /// <summary>
        /// 通过表代码和表名代码获取表字段的资源字典信息（系统登录时的文化环境为缺省）
        /// </summary>
        /// <param name="tableCode"></param>
        /// <param name="fieldCode"></param>
        /// <returns>返回表字段的资源字典信息</returns>
        internal static FieldResDicInfo GetFieldResDicInfo(string tableCode, string fieldCode)
        {
            return GetFieldResDicInfo(tableCode, fieldCode, Common.GetCurrentCultureName());
        }

        /// <summary>
        /// 通过表代码和表名代码获取表字段的资源字典信息
        /// </summary>
        /// <param name="tableCode"></param>
        /// <param name="fieldCode"></param>
        /// <param name="culture"></param>
        /// <returns>返回表字段的资源字典信息</returns>
        internal static FieldResDicInfo GetFieldResDicInfo(string tableCode, string fieldCode, string culture)
        {
            if (dicFieldResDicInfo == null)
            {
                dicFieldResDicInfo = new Dictionary<string, FieldResDicInfo>();
            }
            return CacheHelper.Get<FieldResDicInfo>(delegate(out FieldResDicInfo data)
                {
                    // All three delegates build the same key; lookup and store must stay
                    // identical, or stored entries will never be found.
                    if (dicFieldResDicInfo.ContainsKey(tableCode.Trim() + "." + fieldCode.Trim() + "." + culture.Trim()))
                    {
                        data = dicFieldResDicInfo[tableCode.Trim() + "." + fieldCode.Trim() + "." + culture.Trim()];
                        return true;
                    }
                    else
                    {
                        // Assigning null and returning false signals a miss, which leads to the
                        // database read.
                        data = null;
                        return false;
                    }
                },
                delegate()
                {
                    return GetFieldDicInfoFromDB(tableCode.Trim(), fieldCode.Trim(), culture.Trim());
                },
                delegate(FieldResDicInfo data)
                {
                    // Add throws if the key already exists, so the store depends on a prior miss.
                    // When no row exists the read returns null, which is stored and then returned
                    // as a cached null.
                    dicFieldResDicInfo.Add(tableCode.Trim() + "." + fieldCode.Trim() + "." + culture.Trim(), data);
                }
            );
        }

        /// <summary>
        /// 通过表代码获取表中所有字段资源字典信息
        /// </summary>
        /// <param name="tableCode">表代码</param>
        /// <returns>表中所有字段的资源字典信息</returns>
        internal static Dictionary<string, FieldResDicInfo> GetFieldsResDicInfo(string tableCode)
        {
            // Does not use CacheHelper and always queries the database, as the two-argument
            // overload shows.
            return GetFieldsResDicInfo(tableCode, Common.GetCurrentCultureName());
        }

        #endregion
        /// <summary>
        /// 通过表代码和表名代码从后台数据库获取指定文化环境下的表字段资源字典信息
        /// </summary>
        /// <param name="tableCode">表代码</param>
        /// <param name="fieldCode">表字段代码</param>
        /// <param name="culture">文化环境</param>
        /// <returns>表字段资源字典信息</returns>
        internal static FieldResDicInfo GetFieldDicInfoFromDB(string tableCode, string fieldCode, string culture)
        {
            FieldResDicInfo fieldResDicInfo = null;
            try
            {
                Services.IFieldResDic iFieldResDic = UContainer.Resolve<Services.IFieldResDic>();
                // The inner finally closes the reader whether the mapping succeeds or throws.
                IDataReader drInfo = iFieldResDic.GetFieldResDicInfoReader(tableCode.Trim(), fieldCode.Trim(), culture.Trim());
                // Only the first row is used.
                try
                {
                    if (drInfo.Read())
                    {
                        fieldResDicInfo = FillFieldResDicInfo(drInfo);
                    }
                }
                finally
                {
                    drInfo.Close();
                }
            }
            catch (Exception ex)
            {
                fieldResDicInfo = null;
                throw ex;
            }
            return fieldResDicInfo;
        }

        /// <summary>
        /// 从后台数据库中获取指定文化环境下表中所有字段资源字典信息
        /// </summary>
        /// <param name="tableCode">表代码</param>
        /// <param name="culture">文化环境</param>
        /// <returns>表中所有字段的资源字典信息</returns>
        internal static Dictionary<string, FieldResDicInfo> GetFieldsResDicInfo(string tableCode, string culture)
        {
            // Stays null when tableCode is blank or whitespace, so in that case callers receive
            // null rather than an empty dictionary.
            Dictionary<string, FieldResDicInfo> items = null;
            try
            {
                if (dicFieldResDicInfo == null)
                {
                    dicFieldResDicInfo = new Dictionary<string, FieldResDicInfo>();
                }
                if (tableCode.Trim() != "")
                {
                    // For a non-blank table code the result is always a dictionary, which is empty
                    // when the query returns no rows.
                    items = new Dictionary<string, FieldResDicInfo>();
                    Services.IFieldResDic iFieldResDic = UContainer.Resolve<Services.IFieldResDic>();
                    IDataReader drInfo = iFieldResDic.GetFieldResDicInfosReader(tableCode.Trim(), culture.Trim());
                    try
                    {
                    while (drInfo.Read())
                    {
                        FieldResDicInfo fieldResDicInfo = null;
                        // Each row's key is built from its own vFieldCode. For example, table
                        // "Orders", row "Amount" and culture "zh-CN" give "Orders.Amount.zh-CN".
                        if (dicFieldResDicInfo.ContainsKey(tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim() + "." + culture.Trim()))
                        {
                            fieldResDicInfo = dicFieldResDicInfo[tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim() + "." + culture.Trim()];
                        }
                        // A cached null entry is treated as missing: the row is filled and the
                        // cached entry is replaced.
                        if (fieldResDicInfo == null)
                        {
                            fieldResDicInfo = FillFieldResDicInfo(drInfo);
                            // The indexer overwrites rather than adds, so this never throws for an
                            // existing key, unlike the Add in the single-field store.
                            dicFieldResDicInfo[tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim() + "." + culture.Trim()] = fieldResDicInfo;
                        }
                        if (fieldResDicInfo != null)
                        {
                            // Result keys are the full cache keys, not bare field codes. A field
                            // code repeated in the result set makes this Add throw
                            // ArgumentException.
                            items.Add(tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim() + "." + culture.Trim(), fieldResDicInfo);
                        }
                    }
                    }
                    finally
                    {
                        // Closes the reader even when a row fails to map.
                        drInfo.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                items = null;
                throw ex;
            }
            return items;
        }

        /// <summary>
        /// IDataReader到FieldResDicInfo的字段映射
        /// </summary>
        /// <param name="pDRInfo"></param>
        /// <returns></returns>
        private static FieldResDicInfo FillFieldResDicInfo(System.Data.IDataReader pDRInfo)
        {
            FieldResDicInfo fieldResDicInfo = new FieldResDicInfo();
            try
            {
                // Each column is copied only when it is not DBNull; skipped columns keep the
                // initial values of a new FieldResDicInfo.
                if (pDRInfo["vCulture"] != DBNull.Value) fieldResDicInfo.Culture = pDRInfo["vCulture"].ToString().Trim();
                if (pDRInfo["vTableCode"] != DBNull.Value) fieldResDicInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim();
                if (pDRInfo["vFieldCode"] != DBNull.Value) fieldResDicInfo.FieldCode = pDRInfo["vFieldCode"].ToString().Trim();
                if (pDRInfo["vFieldDesc"] != DBNull.Value) fieldResDicInfo.FieldDesc = pDRInfo["vFieldDesc"].ToString().Trim();
            }
            catch (Exception ex)
            {
                fieldResDicInfo = null;
                throw ex;
            }
            return fieldResDicInfo;
        }
    }
}
