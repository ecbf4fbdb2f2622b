/*
 * Loads voucher list item settings by voucher ID and item code and caches them in one static
 * dictionary. That dictionary is shared by a single-item path and a whole-voucher path. Both paths
 * key entries as the trimmed ID, a dot, and the trimmed item code, and they take cacheLock around
 * dictionary access, so an entry loaded by one path is reused by the other. The single path fills
 * the cache through CacheHelper.Get; the list path reads all rows of a voucher and stores any
 * missing entries itself.
 */
using System;
using System.Collections.Generic;
using SolreNix.DictionaryAccess.Services;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
	/// <summary>
	/// 容器项接口
	/// </summary>
	public static class VoucherListItemAccess
	{
        /// <summary>
        /// For example, ID " V01 " with item "Amt" is stored under "V01.Amt". A value is null when
        /// a single lookup found no row.
        /// </summary>
        private static Dictionary<string,CVoucherListItemInfo> dicVoucherListItemInfo;

        /// <summary>
        /// Guards creation of the dictionary and every read and write to it in this class.
        /// </summary>
        private static readonly object cacheLock = new object();

        internal static CVoucherListItemInfo GetVoucherListItemInfo(string id, string itemCode)
		{
			// The whole check, load and store sequence runs inside the lock, so the Add in the
			// setter never meets an existing key. The database query also runs while the lock is
			// held, so other callers of either method wait for it.
			lock (cacheLock)
			{
			if (dicVoucherListItemInfo == null)
			{
				dicVoucherListItemInfo = new Dictionary<string, CVoucherListItemInfo>();
			}

            return CacheHelper.Get<CVoucherListItemInfo>(
                     (out CVoucherListItemInfo data) => dicVoucherListItemInfo.TryGetValue(id.Trim() + "." + itemCode.Trim(), out data),
                     () => GetVoucherListItemInfoFromDB(id.Trim(), itemCode.Trim()),
                     data => dicVoucherListItemInfo.Add(id.Trim() + "." + itemCode.Trim(), data));
			}
		}

        /// <summary>
        /// Always queries without touching the cache. It returns null when no row matches and maps
        /// only the first row.
        /// </summary>
        internal static CVoucherListItemInfo GetVoucherListItemInfoFromDB(
            string id, string itemCode)
		{
            CVoucherListItemInfo voucherInfo = null;

			try
			{
				    IVoucherListItem ds = UContainer.Resolve<IVoucherListItem>();

                    IDataReader pDR = ds.GetVoucherListItemInfoReader(id.Trim(), itemCode.Trim());

                    if (pDR.Read())
                    {
                        voucherInfo = FillListItemInfo(pDR);
                    }

                    pDR.Close();
			}
			catch(Exception ex)
			{
                voucherInfo = null;
				
				throw(ex);
			}

			return voucherInfo;
		}

        /// <summary>
        /// Returns the items of one voucher in the order the reader delivers them; no sorting
        /// happens in this method. A blank or whitespace ID returns null without a query, and a
        /// null ID throws at Trim.
        /// </summary>
        internal static List<CVoucherListItemInfo> GetSortedVoucherListItemsInfo(string id)
		{
            List<CVoucherListItemInfo> voucherListItemInfos = null;

			try
			{
				lock (cacheLock)
				{
				if (dicVoucherListItemInfo == null)
				{
					dicVoucherListItemInfo = new Dictionary<string, CVoucherListItemInfo>();
				}
				}

				if (id.Trim() != "")
				{
					IVoucherListItem ds = UContainer.Resolve<IVoucherListItem>();
					IDataReader pDR = ds.GetVoucherListItemInfosReader(id.Trim());
                    voucherListItemInfos = new List<CVoucherListItemInfo>();

					// The reader is read outside the lock; only the per-row cache check and store
					// are locked.
					while (pDR.Read())
					{
						CVoucherListItemInfo voucherListItemInfo = null;
						lock (cacheLock)
						{
						// A cached object takes precedence over the current row. If
						// GetVoucherListItemInfo loaded "V01.Amt" earlier, the list holds that
						// earlier object and not the values in this row.
						if (dicVoucherListItemInfo.ContainsKey(id.Trim()	+ "." + pDR["vItemCode"].ToString().Trim()))
						{
							voucherListItemInfo = dicVoucherListItemInfo[id.Trim()

								+ "." + pDR["vItemCode"].ToString().Trim()];
						}

						// This also covers a key cached as null by a failed single lookup; that
						// entry is replaced below.
						if (voucherListItemInfo == null)
						{
							voucherListItemInfo = FillListItemInfo(pDR);
							// Indexer assignment is used so that a key already present does not
							// throw.
							dicVoucherListItemInfo[id.Trim()+ "." 
								+ pDR["vItemCode"].ToString().Trim()] = voucherListItemInfo;
						}
						}

						if (voucherListItemInfo != null)
						{
                            voucherListItemInfos.Add(voucherListItemInfo);
						}
					}

					pDR.Close();
				}
			}
			catch(Exception ex)
			{
                voucherListItemInfos = null;
				
				throw(ex);
			}

            return voucherListItemInfos;
		}
		
		/// <summary>
		/// Maps the current row, and DBNull columns leave the CVoucherListItemInfo defaults in
		/// place. Integer columns go through their text, so non-numeric text throws
		/// FormatException. The casts to ARRANGETYPE and LISTITEMTYPE accept numbers with no named
		/// member, for example nItemType 4.
		/// </summary>
		private static CVoucherListItemInfo FillListItemInfo(IDataReader pDRInfo)
		{
			CVoucherListItemInfo voucherListItemInfo = new CVoucherListItemInfo();
			try
			{
                if (pDRInfo["nArrangeType"] != System.DBNull.Value)
                {
                    voucherListItemInfo.ArrangeType = (ARRANGETYPE)Convert.ToInt32(pDRInfo["nArrangeType"].ToString().Trim());
                }

                if (pDRInfo["bField"] != System.DBNull.Value)
                {
                    voucherListItemInfo.Field = Common.ToBoolean(pDRInfo["bField"].ToString().Trim());
                }

                if (pDRInfo["bShow"] != System.DBNull.Value)
                {
                    voucherListItemInfo.Show = Common.ToBoolean(pDRInfo["bShow"].ToString().Trim());
                }

                if (pDRInfo["bSchDisplayFlag"] != System.DBNull.Value)
                {
                    voucherListItemInfo.SchDisplayFlag = Common.ToBoolean(pDRInfo["bSchDisplayFlag"].ToString().Trim());
                }

                if (pDRInfo["vFieldCode"] != System.DBNull.Value)
                {
                    voucherListItemInfo.FieldCode = pDRInfo["vFieldCode"].ToString().Trim();
                }

                if (pDRInfo["vItemCode"] != System.DBNull.Value)
                {
                    voucherListItemInfo.ItemCode = pDRInfo["vItemCode"].ToString().Trim();
                }

                if (pDRInfo["nItemType"] != System.DBNull.Value)
                {
                    voucherListItemInfo.ItemType = (LISTITEMTYPE)Convert.ToInt32(pDRInfo["nItemType"].ToString().Trim());
                }

                if (pDRInfo["vNavigateUrlFields"] != System.DBNull.Value)
                {
                    // The column vNavigateUrlFields is stored in NavigateFields, and vNavigateUrl
                    // in NavigateURL.
                    voucherListItemInfo.NavigateFields = pDRInfo["vNavigateUrlFields"].ToString().Trim();
                }

                if (pDRInfo["vNavigateUrl"] != System.DBNull.Value)
                {
                    voucherListItemInfo.NavigateURL = pDRInfo["vNavigateUrl"].ToString().Trim();
                }

                if (pDRInfo["nShowOrder"] != System.DBNull.Value)
                {
                    voucherListItemInfo.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim());
                }

                if (pDRInfo["vTableCode"] != System.DBNull.Value)
                {
                    voucherListItemInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim();
                }

                if (pDRInfo["vVoucherID"] != System.DBNull.Value)
                {
                    voucherListItemInfo.VoucherID = pDRInfo["vVoucherID"].ToString().Trim();
                }

                if (pDRInfo["nWidth"] != System.DBNull.Value)
                {
                    voucherListItemInfo.Width = Convert.ToInt32(pDRInfo["nWidth"].ToString().Trim());
                }
			}
			catch(Exception ex)
			{
                voucherListItemInfo = null;
				
				throw(ex);
			}

            return voucherListItemInfo;
		}
	}
}
