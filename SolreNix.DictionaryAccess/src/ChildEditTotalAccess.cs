/*
 * Looks up child edit window settings by ID and keeps each result in a process-wide dictionary, so
 * the IChildEditTotal service is queried only when the lookup misses. GetChildEditTotalInfo gives
 * CacheHelper.Get three delegates, in the same shape as CacheReader's GetFromCache, ReadFromSource
 * and SetToCache steps. The first looks in dicChildEditTotalInfo, the second reads through
 * GetChildEditTotalInfoFromDB, and the third stores the result back into the dictionary.
 * GetChildEditTotalInfoFromDB takes the first row of the reader and hands it to
 * FillChildEditTotalInfo, which maps its columns onto a ChildEditTotalInfo.
 */
using System;
using System.Collections.Generic;
using Framework.Core.Web.Container;
using System.Data;


namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 子窗口访问类
    /// </summary>
    public static class ChildEditTotalAccess
    {
        /// <summary>
        /// Shared by all callers and created on the first lookup. Keys are trimmed IDs compared
        /// case-sensitively, so " CE01 " and "CE01" share an entry while "ce01" does not.
        /// </summary>
        private static Dictionary<string, ChildEditTotalInfo> dicChildEditTotalInfo = null;

        #region Public 接口
        /// <summary>
        /// 获取子窗体信息
        /// </summary>
        /// <param name="childEditID"></param>
        /// <returns></returns>
        internal static ChildEditTotalInfo GetChildEditTotalInfo(string childEditID)
        {
            if (dicChildEditTotalInfo == null)
            {
                dicChildEditTotalInfo = new Dictionary<string, ChildEditTotalInfo>();
            }
            // Every delegate trims the ID the same way, so lookup, read and store agree on one
            // key. A null ID throws NullReferenceException at the first Trim.
            return CacheHelper.Get<ChildEditTotalInfo>(delegate(out ChildEditTotalInfo data)
                {
                    if (dicChildEditTotalInfo.ContainsKey(childEditID.Trim()))
                    {
                        data = dicChildEditTotalInfo[childEditID.Trim()];
                        return true;
                    }
                    else
                    {
                        // A miss must still assign the out parameter; null together with false
                        // tells the caller to go to the source.
                        data = null;
                        return false;
                    }
                },
                delegate()
                {
                    return GetChildEditTotalInfoFromDB(childEditID.Trim());
                },
                delegate(ChildEditTotalInfo data)
                {
                    // Dictionary.Add throws ArgumentException when the key already exists, so this
                    // store relies on running only after the lookup delegate missed. If the read
                    // returned null, null is stored, and later lookups then report a hit with null
                    // data.
                    dicChildEditTotalInfo.Add(childEditID.Trim(), data);
                }
            );
        }

        #endregion

        /// <summary>
        /// 从数据库中获取指定子窗体信息叙述类（含多语言）
        /// </summary>
        /// <param name="childEditID"></param>
        /// <returns></returns>
        internal static ChildEditTotalInfo GetChildEditTotalInfoFromDB(string childEditID)
        {
            ChildEditTotalInfo childEditTotalInfo = null;
            try
            {
                Services.IChildEditTotal iChildEditTotal = UContainer.Resolve<Services.IChildEditTotal>();
                IDataReader drInfo = iChildEditTotal.GetChildEditTotalInfoReader(childEditID.Trim());
                // Only the first row is mapped; when there are no rows the method returns null.
                if (drInfo.Read())
                {
                    childEditTotalInfo = FillChildEditTotalInfo(drInfo);
                }
                drInfo.Close();
            }
            catch (Exception ex)
            {
                childEditTotalInfo = null;
                throw ex;
            }
            return childEditTotalInfo;
        }

        internal static ChildEditTotalInfo FillChildEditTotalInfo(System.Data.IDataReader pDRInfo)
        {
            ChildEditTotalInfo childEditTotalInfo = new ChildEditTotalInfo();
            try
            {
                // DBNull columns are skipped, so each such property keeps its default: "" for
                // strings and the zero value for the enums.
                if (pDRInfo["vChildEditID"] != DBNull.Value) childEditTotalInfo.ChildEditID = pDRInfo["vChildEditID"].ToString().Trim();
                if (pDRInfo["vTableCode"] != DBNull.Value) childEditTotalInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim();
                if (pDRInfo["vBusySelectField"] != DBNull.Value) childEditTotalInfo.BusySelectField = pDRInfo["vBusySelectField"].ToString().Trim();
                // The value goes through text before conversion. For example, a stored 2 becomes
                // "2", then 2, then is cast to BUSYSELECTSTYLE. Non-numeric text makes
                // Convert.ToInt32 throw FormatException, which is rethrown.
                if (pDRInfo["vBusySelectFieldStyle"] != DBNull.Value) childEditTotalInfo.BusySelectFieldStyle = (BUSYSELECTSTYLE)(Convert.ToInt32(pDRInfo["vBusySelectFieldStyle"].ToString().Trim()));
                if (pDRInfo["nBusySelectType"] != DBNull.Value) childEditTotalInfo.BusySelectType = (BUSYSELECTTYPE)(Convert.ToInt32(pDRInfo["nBusySelectType"].ToString().Trim()));
                if (pDRInfo["vOrderSql"] != DBNull.Value) childEditTotalInfo.OrderSql = pDRInfo["vOrderSql"].ToString().Trim();
                if (pDRInfo["vRefRangeSQL"] != DBNull.Value) childEditTotalInfo.RefRangeSQL = pDRInfo["vRefRangeSQL"].ToString().Trim();
            }
            catch (Exception ex)
            {
                childEditTotalInfo = null;
                throw ex;
            }
            return childEditTotalInfo;
        }
    }
}
