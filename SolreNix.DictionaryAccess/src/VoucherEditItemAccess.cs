/*
 * Loads voucher edit item definitions and caches them in a static dictionary keyed
 * "voucherId.itemCode". A single-item lookup goes through CacheHelper.Get with three delegates: a
 * cache check, a database load through IVoucherEditItem, and an add to the cache. The sorted-list
 * method always reads all of the voucher's rows from the database. For each row it reuses the
 * cached instance if one exists; otherwise it maps the row and caches the result, so later
 * single-item lookups find it. FillVoucherEditItemInfo is shared by both paths and converts each
 * column from its text form.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SolreNix.DictionaryAccess
{
    public static class VoucherEditItemAccess
    {

        /// <summary>
        /// Shared by both lookup paths and created lazily; the key is the trimmed voucher id and
        /// item code, joined by a dot.
        /// </summary>
        private static Dictionary<string, VoucherEditItemInfo> dicVoucherEditItemInfo;

        internal static VoucherEditItemInfo GetVoucherEditItemInfo(string id, string itemCode)
        {
            if (dicVoucherEditItemInfo == null)
            {
                dicVoucherEditItemInfo = new Dictionary<string, VoucherEditItemInfo>();
            }
            return CacheHelper.Get<VoucherEditItemInfo>(
               (out VoucherEditItemInfo data) =>
               {
                   // For example, id "V1 " and item code " NAME" form the key "V1.NAME".
                   if (dicVoucherEditItemInfo.ContainsKey(id.Trim() + "." + itemCode.Trim()))
                   {
                       data = dicVoucherEditItemInfo[id.Trim() + "." + itemCode.Trim()];
                       return true;
                   }
                   else
                   {
                       data = null;
                       return false;
                   }
               },
               () => GetVoucherEditItemInfoFromDB(id.Trim(),itemCode.Trim()),
               data => dicVoucherEditItemInfo.Add(id.Trim() + "." + itemCode.Trim(), data)
            );
        }

        /// <summary>
        /// Returns null when the voucher has no row for this item code.
        /// </summary>
        internal static VoucherEditItemInfo GetVoucherEditItemInfoFromDB(string id, string itemCode)
        {
            VoucherEditItemInfo vInfo = null;
            try
            {
                Services.IVoucherEditItem iRes = Framework.Core.Web.Container.UContainer.Resolve<Services.IVoucherEditItem>();

                IDataReader iReader = iRes.GetVoucherEditItemInfoReader(id.Trim(), itemCode.Trim());
                if (iReader.Read())
                {
                    vInfo = FillVoucherEditItemInfo(iReader);
                }
                iReader.Close();
            }
            catch (Exception ex)
            {
                vInfo = null;
                throw ex;
            }
            return vInfo;
        }

        /// <summary>
        /// Keeps the row order of the reader, so the order of the list comes from the query behind
        /// GetVoucherEditItemInfosReader.
        /// </summary>
        internal static List<VoucherEditItemInfo> GetSortedVoucherEditItemsInfo(string id)
        {
            List<VoucherEditItemInfo> vInfos = null;
            try
            {
                if (dicVoucherEditItemInfo == null)
                {
                    dicVoucherEditItemInfo = new Dictionary<string, VoucherEditItemInfo>();
                }
                // For a blank id, vInfos stays null and the method returns null, not an empty
                // list; a null id throws at Trim.
                if (id.Trim() != "")
                {

                    vInfos = new List<VoucherEditItemInfo>();
                    Services.IVoucherEditItem iRes = Framework.Core.Web.Container.UContainer.Resolve<Services.IVoucherEditItem>();
                    IDataReader iReader = iRes.GetVoucherEditItemInfosReader(id.Trim());
                    while (iReader.Read())
                    {
                        VoucherEditItemInfo vInfo = null;
                        // Uses the row's own vItemCode, trimmed, so the key matches the one
                        // GetVoucherEditItemInfo builds for the same item.
                        if (dicVoucherEditItemInfo.ContainsKey(id.Trim() + "." + iReader["vItemCode"].ToString().Trim()))
                        {
                            vInfo = dicVoucherEditItemInfo[id.Trim() + "." + iReader["vItemCode"].ToString().Trim()];
                        }
                        // If the cache holds no entry, or holds null, the row is mapped fresh.
                        if (vInfo == null)
                        {
                            vInfo = FillVoucherEditItemInfo(iReader);
                            // Adding to the cache here lets later single-item lookups skip the
                            // database.
                            dicVoucherEditItemInfo[id.Trim() + "." + iReader["vItemCode"].ToString().Trim()] = vInfo;
                        }
                        if (vInfo != null)
                        {
                            vInfos.Add(vInfo);
                        }

                    }
                    iReader.Close();
                }
            }
            catch (Exception ex)
            {
                vInfos = null;
                throw ex;
            }
            return vInfos;
        }


        /// <summary>
        /// Each column is set only when it is not DBNull; numeric columns go through their string
        /// form, so non-numeric text makes Convert.ToInt32 throw FormatException, which is
        /// rethrown.
        /// </summary>
        private static VoucherEditItemInfo FillVoucherEditItemInfo(IDataReader pDRInfo)
        {
            VoucherEditItemInfo vInfo = new VoucherEditItemInfo();
            try
            {

                if (pDRInfo["vVoucherID"] != DBNull.Value) { vInfo.VoucherID = pDRInfo["vVoucherID"].ToString().Trim(); }
                if (pDRInfo["vItemCode"] != DBNull.Value) { vInfo.ItemCode = pDRInfo["vItemCode"].ToString().Trim(); }

                if (pDRInfo["vTableCode"] != DBNull.Value) { vInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim(); }
                if (pDRInfo["vFieldCode"] != DBNull.Value) { vInfo.FieldCode = pDRInfo["vFieldCode"].ToString().Trim(); }
                // The trimmed text is parsed to an int and cast, so "2" becomes (EDITITEMTYPE)2
                // even if the enum has no member with that value.
                if (pDRInfo["nItemType"] != DBNull.Value) { vInfo.ItemType = (EDITITEMTYPE)Convert.ToInt32(pDRInfo["nItemType"].ToString().Trim()); }

                if (pDRInfo["nShowOrder"] != DBNull.Value) { vInfo.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim()); }

                // Boolean columns are read as trimmed text and converted by Common.ToBoolean.
                if (pDRInfo["bShow"] != DBNull.Value) { vInfo.Show = Common.ToBoolean(pDRInfo["bShow"].ToString().Trim()); }

                if (pDRInfo["nRows"] != DBNull.Value) { vInfo.Rows = Convert.ToInt32(pDRInfo["nRows"].ToString().Trim()); }
                if (pDRInfo["nCols"] != DBNull.Value) { vInfo.Cols = Convert.ToInt32(pDRInfo["nCols"].ToString().Trim()); }
                if (pDRInfo["bReadOnly"] != DBNull.Value) { vInfo.ReadOnly = Common.ToBoolean(pDRInfo["bReadOnly"].ToString().Trim()); }
                if (pDRInfo["bAutoPostBack"] != DBNull.Value) { vInfo.AutoPostBack = Common.ToBoolean(pDRInfo["bAutoPostBack"].ToString().Trim()); }

                if (pDRInfo["vRegularExpress"] != DBNull.Value) { vInfo.RegularExpress = pDRInfo["vRegularExpress"].ToString().Trim(); }

                if (pDRInfo["bNullable"] != DBNull.Value) { vInfo.Nullable = Common.ToBoolean(pDRInfo["bNullable"].ToString().Trim()); }

                if (pDRInfo["vInitValue"] != DBNull.Value) { vInfo.InitValue = pDRInfo["vInitValue"].ToString().Trim(); }
              // The reference range SQL is kept as trimmed text and is not run here.
              if (pDRInfo["vRefRangeSql"] != DBNull.Value) { vInfo.RefRangeSql = pDRInfo["vRefRangeSql"].ToString().Trim(); }
            }
            catch (Exception ex)
            {
                vInfo = null;
                throw ex;
            }
            return vInfo;
        }


    }
}
