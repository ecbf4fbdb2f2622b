/*
 * Loads regex error texts through the IRegexErrorRes service resolved from UContainer and keeps
 * them in one process-wide dictionary. A single lookup passes CacheHelper.Get a dictionary lookup,
 * a database loader and a store delegate. A batch lookup reads every item of one check and culture
 * and writes each row into the same dictionary. Both paths build keys the same way and map rows
 * with FillRegexErrorResInfo, and the overloads without a culture use the current culture name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolreNix.Core;
using Framework.Core.Web.Container;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// Caches regex error texts per process, keyed by "checkID.itemCode.culture" with each part
    /// trimmed, for example "C1.Code.zh-CN".
    /// </summary>
    public static class RegexErrorResAccess
    {
        /// <summary>
        /// Null until the first lookup of either kind creates it; entries are added, or replaced by
        /// the batch path, and never removed.
        /// </summary>
        private static Dictionary<string, RegexErrorResInfo> dicRegexErrorResInfo;

        internal static RegexErrorResInfo GetRegexErrorResInfo(string checkID, string itemCode)
        {
            // Falls back to the current thread's culture.
            return GetRegexErrorResInfo(checkID, itemCode, Common.GetCurrentCultureName());
        }

        /// <summary>
        /// All three arguments are trimmed before use, so none may be null.
        /// </summary>
        internal static RegexErrorResInfo GetRegexErrorResInfo(string checkID, string itemCode, string culture)
        {
            if (dicRegexErrorResInfo == null)
            {
                dicRegexErrorResInfo = new Dictionary<string, RegexErrorResInfo>();
            }

            // Each delegate rebuilds the key from the arguments, so all three use the same trimmed
            // triple.
            return CacheHelper.Get<RegexErrorResInfo>(
                delegate(out RegexErrorResInfo data)
                {
                    // Item codes that contain dots can make two different triples produce the same
                    // key.
                    if (RegexErrorResAccess.dicRegexErrorResInfo.ContainsKey(checkID.Trim() + "." + itemCode.Trim() + "." + culture.Trim()))
                    {
                        data = dicRegexErrorResInfo[checkID.Trim() + "." + itemCode.Trim() + "." + culture.Trim()];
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
                    // The loader returns null when the check has no text for this item and
                    // culture.
                    return RegexErrorResAccess.GetRegexErrorResInfoFromDB(checkID.Trim(), itemCode.Trim(), culture.Trim());
                },
                delegate(RegexErrorResInfo data)
                {
                    // Add throws if GetRegexErroresResInfo already stored this key.
                    dicRegexErrorResInfo.Add(checkID.Trim() + "." + itemCode.Trim() + "." + culture.Trim(), data);
                }
            );
        }

        /// <summary>
        /// Queries with trimmed arguments and maps only the first row, so when several rows match
        /// one triple, the result is the first one the reader returns.
        /// </summary>
        internal static RegexErrorResInfo GetRegexErrorResInfoFromDB(string checkID, string itemCode, string culture)
        {
            RegexErrorResInfo value = null;

            try
            {
                IRegexErrorRes regexErrorRes = UContainer.Resolve<IRegexErrorRes>();
                IDataReader dataReader = regexErrorRes.GetRegexErrorResInfoReader(checkID.Trim(), itemCode.Trim(), culture.Trim());

                if (dataReader.Read())
                {
                    value = FillRegexErrorResInfo(dataReader);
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

        /// <summary>
        /// Returns null for a blank checkID, but an empty dictionary when the check has no rows.
        /// </summary>
        internal static Dictionary<string, RegexErrorResInfo> GetRegexErroresResInfo(string checkID, string culture)
        {
            Dictionary<string, RegexErrorResInfo> value = null;

            try
            {
                //内部带缓存的方式
                if (dicRegexErrorResInfo == null)
                {
                    dicRegexErrorResInfo = new Dictionary<string, RegexErrorResInfo>();
                }

                // A null checkID throws here before any query, and the catch rethrows it.
                if (checkID.Trim() != "")
                {
                    value = new Dictionary<string, RegexErrorResInfo>();

                    IRegexErrorRes regexErrorRes = UContainer.Resolve<IRegexErrorRes>();
                    // checkID and culture are trimmed for the query, matching the trimmed parts of
                    // the cache keys.
                    IDataReader dataReader = regexErrorRes.GetRegexErrorResInfosReader(
                        checkID.Trim(),
                        culture.Trim());

                    // Example: checkID "C1", culture "en-US" and rows with vItemCode "Code" and
                    // "Name" produce the keys "C1.Code.en-US" and "C1.Name.en-US" in both the
                    // cache and the result.
                    while (dataReader.Read())
                    {
                        RegexErrorResInfo info = null;

                        // Rows already cached are reused instead of being read again.
                        if (dicRegexErrorResInfo.ContainsKey(checkID.Trim() + "." + dataReader["vItemCode"].ToString().Trim() + "." + culture.Trim()))
                        {
                            info = dicRegexErrorResInfo[checkID.Trim() + "." + dataReader["vItemCode"].ToString().Trim() + "." + culture.Trim()];
                        }

                        // info stays null both for an absent key and for a key stored with a null
                        // value, and either way the row just read is written over it.
                        if (info == null)
                        {
                            info = FillRegexErrorResInfo(dataReader);
                            // A repeated item code within one check makes Add throw in the result
                            // dictionary.
                            dicRegexErrorResInfo[checkID.Trim() + "." + dataReader["vItemCode"].ToString().Trim() + "." + culture.Trim()] = info;
                        }

                        if (info != null)
                        {
                            // The result is keyed like the cache, with the full three-part key
                            // rather than the item code alone.
                            value.Add(checkID.Trim() + "." + dataReader["vItemCode"].ToString().Trim() + "." + culture.Trim(), info);
                        }
                    }

                    dataReader.Close();
                }
            }
            catch (Exception e)
            {
                value = null;
                throw e;
            }

            return value;
        }

        /// <summary>
        /// Copies four trimmed columns into a new RegexErrorResInfo and leaves DBNull columns at
        /// their initial values. Failures are rethrown, so a result is never null.
        /// </summary>
        private static RegexErrorResInfo FillRegexErrorResInfo(IDataReader pDRInfo)
        {
            RegexErrorResInfo value = new RegexErrorResInfo();

            try
            {
                if (pDRInfo["vCulture"] != System.DBNull.Value)
                {
                    value.Culture = pDRInfo["vCulture"].ToString().Trim();
                }

                if (pDRInfo["vCheckID"] != System.DBNull.Value)
                {
                    value.CheckID = pDRInfo["vCheckID"].ToString().Trim();
                }

                if (pDRInfo["vItemCode"] != System.DBNull.Value)
                {
                    value.ItemCode = pDRInfo["vItemCode"].ToString().Trim();
                }

                // vErrorDesc is trimmed like the key columns, so leading or trailing spaces in a
                // stored message are dropped.
                if (pDRInfo["vErrorDesc"] != System.DBNull.Value)
                {
                    value.ErrorDesc = pDRInfo["vErrorDesc"].ToString().Trim();
                }
            }
            catch (Exception e)
            {
                value = null;
                throw e;
            }

            return value;
        }

        /// <summary>
        /// Uses the current thread's culture name.
        /// </summary>
        internal static Dictionary<string, RegexErrorResInfo> GetRegexErroresResInfo(string sVoucherOrTable)
        {
            // sVoucherOrTable is used as the checkID of the batch lookup.
            return GetRegexErroresResInfo(sVoucherOrTable, Common.GetCurrentCultureName());
        }
    }
}
