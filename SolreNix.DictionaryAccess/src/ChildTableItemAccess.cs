/*
 * Loads child table item definitions through the IChildTableItem service resolved from UContainer
 * and keeps them in one process-wide dictionary shared by a single-item lookup and a
 * per-child-edit list lookup. The single lookup hands CacheHelper.Get a dictionary lookup, a
 * database loader and a store delegate, all built on the same trimmed key. The list lookup reads
 * every row for a child edit and writes each row into the same dictionary. FillFieldDicInfo maps
 * the current reader row for both paths, so an entry written by one path can be found by the
 * other.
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
    /// Caches child table items per process, keyed by "childEditID.fieldCode" with both parts
    /// trimmed; the key holds no culture part.
    /// </summary>
    public static class ChildTableItemAccess
    {
        /// <summary>
        /// Null until the first call of either lookup method; both create it inside cacheLock after
        /// a null check, so two threads starting together still create it once.
        /// </summary>
        private static Dictionary<string, ChildTableItemInfo> dicChildTableItemInfo;

        /// <summary>
        /// Held around the dictionary's creation and around its use in both lookups. The single
        /// lookup keeps it for its entire CacheHelper.Get call, while the list lookup takes it
        /// afresh for each row, so other threads can reach the dictionary between two rows of one
        /// list.
        /// </summary>
        private static readonly object cacheLock = new object();

        /// <summary>
        /// A null childEditID or fieldCode throws at Trim.
        /// </summary>
        internal static ChildTableItemInfo GetChildTableItemInfo(string childEditID, string fieldCode)
        {
            lock (cacheLock)
            {
            if (dicChildTableItemInfo == null)
            {
                dicChildTableItemInfo = new Dictionary<string, ChildTableItemInfo>();
            }

            return CacheHelper.Get<ChildTableItemInfo>(
                delegate(out ChildTableItemInfo data)
                {
                    // Example: childEditID " CE1 " and fieldCode "Qty " give the key "CE1.Qty", so
                    // padded and unpadded arguments share one entry.
                    if (ChildTableItemAccess.dicChildTableItemInfo.ContainsKey(childEditID.Trim() + "." + fieldCode.Trim()))
                    {
                        data = dicChildTableItemInfo[childEditID.Trim() + "." + fieldCode.Trim()];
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
                    // The loader gets already trimmed arguments and returns null when no row
                    // matches.
                    return ChildTableItemAccess.GetChildTableItemInfoFromDB(childEditID.Trim(), fieldCode.Trim());
                },
                delegate(ChildTableItemInfo data)
                {
                    // Add throws if the key was stored in the meantime, for example by
                    // GetSortedChildTableItemsInfo.
                    dicChildTableItemInfo.Add(childEditID.Trim() + "." + fieldCode.Trim(), data);
                }
            );
            }
        }

        /// <summary>
        /// The arguments are trimmed again before the query, so a direct caller with padded values
        /// queries the same row as the cache loader; no matching row gives null.
        /// </summary>
        internal static ChildTableItemInfo GetChildTableItemInfoFromDB(string childEditID, string fieldCode)
        {
            ChildTableItemInfo value = null;

            try
            {
                IChildTableItem childTableItem = UContainer.Resolve<IChildTableItem>();
                IDataReader dataReader = childTableItem.GetChildTableItemInfoReader(childEditID.Trim(), fieldCode.Trim());

                if (dataReader.Read())
                {
                    // Only the first matching row is mapped.
                    value = FillFieldDicInfo(dataReader);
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
        /// Returns an empty list for an empty or blank childEditID without querying the database.
        /// </summary>
        internal static List<ChildTableItemInfo> GetSortedChildTableItemsInfo(string childEditID)
        {
            List<ChildTableItemInfo> value = new List<ChildTableItemInfo>();

            try
            {
                //内部带缓存的方式
                lock (cacheLock)
                {
                // Creating the dictionary here lets the per-row lock blocks below index it without
                // a null check.
                if (dicChildTableItemInfo == null)
                {
                    dicChildTableItemInfo = new Dictionary<string, ChildTableItemInfo>();
                }
                }

                // A null childEditID throws NullReferenceException here, and the catch below
                // rethrows it.
                if (childEditID.Trim() != "")
                {
                    IChildTableItem childTableItem = UContainer.Resolve<IChildTableItem>();
                    // The id is passed untrimmed here, while the cache keys use the trimmed form.
                    IDataReader dataReader = childTableItem.GetChildTableItemInfosReader(
                        childEditID);

                    value = new List<ChildTableItemInfo>();

                    // Each row is keyed by the trimmed childEditID plus the row's trimmed
                    // vFieldCode, the same form the single lookup uses.
                    while (dataReader.Read())
                    {
                        ChildTableItemInfo info = null;
                        lock (cacheLock)
                        {
                        // A row already cached is reused, so the list holds the cached object
                        // rather than a fresh copy of the row.
                        if (dicChildTableItemInfo.ContainsKey(childEditID.Trim() + "." + dataReader["vFieldCode"].ToString().Trim()))
                        {
                            info = dicChildTableItemInfo[childEditID.Trim() + "." + dataReader["vFieldCode"].ToString().Trim()];
                        }

                        // info is also null when the key exists but holds a null value, and the
                        // row just read then replaces that entry.
                        if (info == null)
                        {
                            info = FillFieldDicInfo(dataReader);
                            // The indexer overwrites rather than adds, so this write cannot throw
                            // on an existing key.
                            dicChildTableItemInfo[childEditID.Trim() + "." + dataReader["vFieldCode"].ToString().Trim()] = info;
                        }
                        }

                        if (info != null)
                        {
                            value.Add(info);
                        }
                    }

                    dataReader.Close();
                }
            }
            catch (Exception e)
            {
                // The exception propagates, so callers never receive this null.
                value = null;
                throw e;
            }

            return value;
        }

        /// <summary>
        /// Maps one reader row to a new ChildTableItemInfo and skips DBNull columns, so those
        /// properties keep whatever ChildTableItemInfo starts them with. A result is never null,
        /// because any failure is rethrown.
        /// </summary>
        private static ChildTableItemInfo FillFieldDicInfo(IDataReader pDRInfo)
        {
            ChildTableItemInfo value = new ChildTableItemInfo();

            try
            {
                if (pDRInfo["vChildEditID"] != System.DBNull.Value)
                {
                    value.ChildEditID = pDRInfo["vChildEditID"].ToString().Trim();
                }

                if (pDRInfo["vFieldCode"] != System.DBNull.Value)
                {
                    value.FieldCode = pDRInfo["vFieldCode"].ToString().Trim();
                }

                if (pDRInfo["nItemType"] != System.DBNull.Value)
                {
                    // The numeric value is cast to EDITITEMTYPE without a range check; non-numeric
                    // text throws FormatException.
                    value.ItemType = (EDITITEMTYPE)Convert.ToInt32(pDRInfo["nItemType"].ToString().Trim());
                }

                if (pDRInfo["nShowOrder"] != System.DBNull.Value)
                {
                    // Numbers go through text: a stored 12 becomes "12" and then 12, while text
                    // like "12.5" throws FormatException and values beyond the Int32 range throw
                    // OverflowException.
                    value.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim());
                }

                if (pDRInfo["bReadOnly"] != System.DBNull.Value)
                {
                    // Boolean columns are read as text and parsed by Common.ToBoolean.
                    value.ReadOnly = Common.ToBoolean(pDRInfo["bReadOnly"].ToString().Trim());
                }

                if (pDRInfo["bAutoPostBack"] != System.DBNull.Value)
                {
                    value.AutoPostBack = Common.ToBoolean(pDRInfo["bAutoPostBack"].ToString().Trim());
                }

                if (pDRInfo["bShow"] != System.DBNull.Value)
                {
                    value.Show = Common.ToBoolean(pDRInfo["bShow"].ToString().Trim());
                }

                if (pDRInfo["bNullable"] != System.DBNull.Value)
                {
                    value.Nullable = Common.ToBoolean(pDRInfo["bNullable"].ToString().Trim());
                }

                if (pDRInfo["nWidth"] != System.DBNull.Value)
                {
                    // Width is read the same way, so it accepts only whole-number text.
                    value.Width = Convert.ToInt32(pDRInfo["nWidth"].ToString().Trim());
                }

                if (pDRInfo["nArrangeType"] != System.DBNull.Value)
                {
                    value.ArrangeType = (ARRANGETYPE)Convert.ToInt32(pDRInfo["nArrangeType"].ToString().Trim());
                }

                if (pDRInfo["vRegularExpress"] != System.DBNull.Value)
                {
                    // Both strings are stored trimmed and otherwise unchanged; SelectRangeSQL is
                    // kept as text and is not run here.
                    value.RegularExpress = pDRInfo["vRegularExpress"].ToString().Trim();
                }

                if (pDRInfo["vSelectRangeSQL"] != System.DBNull.Value)
                {
                    value.SelectRangeSQL = pDRInfo["vSelectRangeSQL"].ToString().Trim();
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
