/*
 * Reads field dictionary rows through an IFieldDic service taken from UContainer, maps each row
 * with FillFieldDicInfo and keeps the results in one static dictionary keyed "table.field".
 * GetFieldDicInfo fetches a single field through CacheHelper.Get, passing it a lookup delegate, a
 * database-read delegate and a store delegate. GetSortedFieldsDicInfo reads every field of a
 * table, reuses any cached object and stores the rows it fills, so both paths hand out the same
 * instances. cacheLock guards creating the dictionary and the reads and writes of its entries on
 * both paths.
 */
using System;
using System.Collections.Generic;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 表字段访问类
    /// </summary>
    public static class FieldDicAccess
    {
        /// <summary>
        /// Cache keyed "table.field", trimmed, with no culture part. It is filled both by single
        /// lookups and by GetSortedFieldsDicInfo, and is never cleared.
        /// </summary>
        private static Dictionary<string, FieldDicInfo> dicFieldDicInfo = null;

        /// <summary>
        /// Both public paths lock on this object. GetFieldDicInfo holds it for a whole lookup,
        /// while GetSortedFieldsDicInfo takes it once per row.
        /// </summary>
        private static readonly object cacheLock = new object();

        #region Public 接口
        /// <summary>
        /// 通过表代码和表名代码获取表字段的字典信息
        /// </summary>
        /// <param name="tableCode"></param>
        /// <param name="fieldCode"></param>
        /// <returns>返回表字段的字典信息</returns>
        internal static FieldDicInfo GetFieldDicInfo(string tableCode, string fieldCode)
        {
            // The lock is held until CacheHelper.Get returns, so concurrent single-field lookups
            // wait for each other and for the per-row updates in GetSortedFieldsDicInfo.
            lock (cacheLock)
            {
            if (dicFieldDicInfo == null)
            {
                dicFieldDicInfo = new Dictionary<string, FieldDicInfo>();
            }
            // Example: ("T1 ", " F1") is looked up and stored under key "T1.F1".
            return CacheHelper.Get<FieldDicInfo>(delegate(out FieldDicInfo data)
                {
                    // ContainsKey is tested instead of the stored value, so a key stored with a
                    // null value still counts as a hit.
                    if (dicFieldDicInfo.ContainsKey(tableCode.Trim() + "." + fieldCode.Trim()))
                    {
                        data = dicFieldDicInfo[tableCode.Trim() + "." + fieldCode.Trim()];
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
                    // Passes the untrimmed codes; GetFieldDicInfoFromDB trims them itself.
                    return GetFieldDicInfoFromDB(tableCode, fieldCode);
                },
                delegate(FieldDicInfo data)
                {
                    // A duplicate key throws if another path stored this field after the lookup
                    // missed.
                    dicFieldDicInfo.Add(tableCode.Trim() + "." + fieldCode.Trim(), data);
                }
            );
            }
        }
        #endregion
        /// <summary>
        /// 通过表代码和表名代码从后台数据库获取表字段的字典信息
        /// </summary>
        /// <param name="tableCode"></param>
        /// <param name="fieldCode"></param>
        /// <returns>表字段的字典信息</returns>
        internal static FieldDicInfo GetFieldDicInfoFromDB(string tableCode, string fieldCode)
        {
            FieldDicInfo fieldDicInfo = null;
            try
            {
                Services.IFieldDic iFieldDic = UContainer.Resolve<Services.IFieldDic>();
                // Both codes are trimmed here, so the service receives trimmed codes whatever the
                // caller passed.
                IDataReader drInfo = iFieldDic.GetFieldDicInfoReader(tableCode.Trim(), fieldCode.Trim());
                // Only the first matching row is mapped. When no row matches, the method returns
                // null.
                if (drInfo.Read())
                {
                    fieldDicInfo = FillFieldDicInfo(drInfo);
                }
                drInfo.Close();
            }
            catch (Exception ex)
            {
                fieldDicInfo = null;
                throw ex;
            }
            return fieldDicInfo;
        }

        /// <summary>
        /// 按表名中所有字段信息
        /// </summary>
        /// <param name="tableCode"></param>
        /// <returns>表中所有字段的信息</returns>
        internal static List<FieldDicInfo> GetSortedFieldsDicInfo(string tableCode)
        {
            List<FieldDicInfo> items = null;
            try
            {
                // Only the creation of the dictionary is locked here. The service call and the
                // reader loop below run outside this lock.
                lock (cacheLock)
                {
                if (dicFieldDicInfo == null)
                {
                    dicFieldDicInfo = new Dictionary<string, FieldDicInfo>();
                }
                }
                // An empty table code returns null, not an empty list.
                if (tableCode.Trim() != "")
                {
                    Services.IFieldDic iFieldDic = UContainer.Resolve<Services.IFieldDic>();
                    // No sorting happens in this method. The list keeps the row order of the
                    // reader the service returns.
                    IDataReader drInfo = iFieldDic.GetFieldDicInfosReader(tableCode.Trim());
                    items = new List<FieldDicInfo>();
                    while (drInfo.Read())
                    {
                        FieldDicInfo fieldDicInfo = null;
                        lock (cacheLock)
                        {
                        // The key joins the trimmed table code and the row's vFieldCode, e.g. "T1"
                        // and "F1 " give "T1.F1". A NULL vFieldCode gives "T1." because
                        // DBNull.ToString() returns "".
                        if (dicFieldDicInfo.ContainsKey(tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim()))
                        {
                            fieldDicInfo = dicFieldDicInfo[tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim()];
                        }
                        // A cached null is refilled and its cached entry is replaced.
                        if (fieldDicInfo == null)
                        {
                            fieldDicInfo = FillFieldDicInfo(drInfo);
                            // The indexer replaces an existing entry instead of throwing, unlike
                            // the Add used by GetFieldDicInfo's store delegate.
                            dicFieldDicInfo[tableCode.Trim() + "." + drInfo["vFieldCode"].ToString().Trim()] = fieldDicInfo;
                        }
                        }
                        if (fieldDicInfo != null)
                        {
                            items.Add(fieldDicInfo);
                        }
                    }
                    drInfo.Close();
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
        /// IDataReader到FieldDicInfo的字段映射
        /// </summary>
        /// <param name="pDRInfo"></param>
        /// <returns></returns>
        private static FieldDicInfo FillFieldDicInfo(System.Data.IDataReader pDRInfo)
        {
            // A NULL column leaves the matching FieldDicInfo property at its default value.
            FieldDicInfo fieldDicInfo = new FieldDicInfo();
            try
            {
                // Flag columns must read as "true"/"false"/"1"/"0". Any other text makes ToBoolean
                // throw, which fails the whole row and the whole list.
                if (pDRInfo["bRefDisplayFlag"] != DBNull.Value) fieldDicInfo.RefDisplayFlag = Common.ToBoolean(pDRInfo["bRefDisplayFlag"].ToString().Trim());
                if (pDRInfo["bSchDisplayFlag"] != DBNull.Value) fieldDicInfo.SchDisplayFlag = Common.ToBoolean(pDRInfo["bSchDisplayFlag"].ToString().Trim());
                if (pDRInfo["bNullFlag"] != DBNull.Value) fieldDicInfo.NullFlag = Common.ToBoolean(pDRInfo["bNullFlag"].ToString().Trim());
                if (pDRInfo["bSysFlag"] != DBNull.Value) fieldDicInfo.SysFlag = Common.ToBoolean(pDRInfo["bSysFlag"].ToString().Trim());
                // Numeric columns are parsed from their text, so "12" gives 12. Non-numeric text
                // throws FormatException, which fails this row and any list being built.
                if (pDRInfo["nDecLen"] != DBNull.Value) fieldDicInfo.DecimalLength = Convert.ToInt32(pDRInfo["nDecLen"].ToString().Trim());
                if (pDRInfo["vDefaultValue"] != DBNull.Value) fieldDicInfo.DefaultValue = pDRInfo["vDefaultValue"].ToString().Trim();
                if (pDRInfo["vFieldCode"] != DBNull.Value) fieldDicInfo.FieldCode = pDRInfo["vFieldCode"].ToString().Trim();
                if (pDRInfo["nFieldLen"] != DBNull.Value) fieldDicInfo.FieldLength = Convert.ToInt32(pDRInfo["nFieldLen"].ToString().Trim());
                // The type is stored as an integer code cast straight to FIELDTYPE without a range
                // check.
                if (pDRInfo["nFieldType"] != DBNull.Value) fieldDicInfo.FieldType = (FIELDTYPE)Convert.ToInt32(pDRInfo["nFieldType"].ToString().Trim());
                if (pDRInfo["vReferenceObj"] != DBNull.Value) fieldDicInfo.ReferenceObj = pDRInfo["vReferenceObj"].ToString().Trim();
                // ShowOrder is only copied onto the object. Nothing in this class orders by it.
                if (pDRInfo["nShowOrder"] != DBNull.Value) fieldDicInfo.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim());
                if (pDRInfo["vTableCode"] != DBNull.Value) fieldDicInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim();
            }
            catch (Exception ex)
            {
                fieldDicInfo = null;
                throw ex;
            }
            return fieldDicInfo;
        }
    }
}
