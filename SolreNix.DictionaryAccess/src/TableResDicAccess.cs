/*
 * Resolves a table's localized description for a culture and keeps results in a static dictionary
 * whose key is the trimmed table code and culture joined by a dot. GetTableResDicInfo hands
 * CacheHelper.Get three delegates over that dictionary: a lookup, a loader and a store. The loader
 * reads the first matching row through an ITableResDic resolved from UContainer and maps it with
 * FillTableResDicInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolreNix.Core;
using Framework.Core.Web.Container;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess
{
    public static class TableResDicAccess
    {
        private static Dictionary<string, TableResDicInfo> dicTableResDicInfo;

        /// <summary>
        /// Uses the culture name from Common.GetCurrentCultureName, so the same table code can
        /// resolve to different entries under different cultures.
        /// </summary>
        internal static TableResDicInfo GetTableResDicInfo(string tableCode)
        {
            return GetTableResDicInfo(tableCode, Common.GetCurrentCultureName());
        }

        internal static TableResDicInfo GetTableResDicInfo(string tableCode, string culture)
        {
            // Created lazily on the first call and shared by every caller; no code here ever
            // clears it.
            if (dicTableResDicInfo == null)
            {
                dicTableResDicInfo = new Dictionary<string, TableResDicInfo>();
            }

            return CacheHelper.Get<TableResDicInfo>(
                delegate(out TableResDicInfo data)
                {
                    // Key example: table code " T01 " with culture "en-US" becomes "T01.en-US". A
                    // null code or culture throws NullReferenceException at Trim.
                    if (TableResDicAccess.dicTableResDicInfo.ContainsKey(tableCode.Trim() + "." + culture.Trim()))
                    {
                        data = dicTableResDicInfo[tableCode.Trim() + "." + culture.Trim()];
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
                    return TableResDicAccess.GetTableResDicInfoFromDB(tableCode.Trim(), culture.Trim());
                },
                delegate(TableResDicInfo data)
                {
                    // Dictionary.Add throws ArgumentException if this key is already present.
                    dicTableResDicInfo.Add(tableCode.Trim() + "." + culture.Trim(), data);
                }
            );
        }

        internal static TableResDicInfo GetTableResDicInfoFromDB(string tableCode, string culture)
        {
            TableResDicInfo value = null;

            try
            {
                ITableResDic tableResDic = UContainer.Resolve<ITableResDic>();
                IDataReader dataReader = tableResDic.GetTableResDicInfoReader(tableCode.Trim(), culture.Trim());

                // Only the first row is used; when no row matches, the method returns null.
                if (dataReader.Read())
                {
                    value = FillTableResDicInfo(dataReader);
                }

                dataReader.Close();
            }
            catch (Exception e)
            {
                value = null;
                throw e;
            }

            return value;
        }

        private static TableResDicInfo FillTableResDicInfo(IDataReader pDRInfo)
        {
            TableResDicInfo value = new TableResDicInfo();

            try
            {
                // A DBNull column leaves the matching property unset. Non-null values are trimmed
                // of surrounding whitespace.
                if (pDRInfo["vCulture"] != System.DBNull.Value)
                {
                    value.Culture = pDRInfo["vCulture"].ToString().Trim();
                }

                if (pDRInfo["vTableCode"] != System.DBNull.Value)
                {
                    value.TableCode = pDRInfo["vTableCode"].ToString().Trim();
                }

                if (pDRInfo["vTableDesc"] != System.DBNull.Value)
                {
                    value.TableDesc = pDRInfo["vTableDesc"].ToString().Trim();
                }
            }
            catch (Exception e)
            {
                value = null;
                throw e;
            }

            return value;
        }

    }
}
