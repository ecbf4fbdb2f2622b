/*
 * Loads the voucher total record for a voucher ID and caches it in a static dictionary that
 * nothing here clears. GetVoucherTotalInfo runs CacheHelper.Get with the trimmed ID as key. On a
 * miss, GetVoucherTotalInfoFromDB resolves IVoucherTotal from the container and maps the first row
 * with FillTotalInfo. The result is stored, and it is null when there is no row.
 */
using System;
using System.Collections.Generic;
using SolreNix.DictionaryAccess.Services;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
	/// <summary>
	/// 表格页接口
	/// </summary>
	public static class VoucherTotalAccess
	{
		/// <summary>
		/// Keys are trimmed voucher IDs; the dictionary is created on first use.
		/// </summary>
		private static Dictionary<string,VoucherTotalInfo> dicVoucherTotalInfo;

		/// <summary>
		/// The loader receives the untrimmed ID and trims it itself, so the query value matches the
		/// cache key. A null ID throws at Trim before any lookup.
		/// </summary>
		internal static VoucherTotalInfo GetVoucherTotalInfo(string id)
		{
			if (dicVoucherTotalInfo == null)
			{
				dicVoucherTotalInfo = new Dictionary<string, VoucherTotalInfo>();
			}

            return CacheHelper.Get<VoucherTotalInfo>(
                     (out VoucherTotalInfo data) => dicVoucherTotalInfo.TryGetValue(id.Trim(), out data),
                     () => GetVoucherTotalInfoFromDB(id),
                     data => dicVoucherTotalInfo.Add(id.Trim(), data));
        }

		/// <summary>
		/// Queries on every call. Only the first row is mapped, and no row gives null.
		/// </summary>
		internal static VoucherTotalInfo GetVoucherTotalInfoFromDB(string id)
		{
            VoucherTotalInfo voucherInfo = null;

			try
			{
                IVoucherTotal ds = UContainer.Resolve<IVoucherTotal>();

                    IDataReader pDR = ds.GetVoucherTotalInfoReader(id.Trim());

                    if (pDR.Read())
                    {
                        voucherInfo = FillTotalInfo(pDR);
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
		/// Copies each non-DBNull column, trimmed. nEditItemCols and nShowOrder go through
		/// Convert.ToInt32 on that text, so " 2 " gives 2 and non-numeric text throws
		/// FormatException.
		/// </summary>
		private static VoucherTotalInfo FillTotalInfo(IDataReader pDRInfo)
		{
            VoucherTotalInfo voucherInfo = new VoucherTotalInfo();
			try
			{
                if (pDRInfo["vMainTable"] != System.DBNull.Value)
                {
                    voucherInfo.MainTable = pDRInfo["vMainTable"].ToString().Trim();
                }

                if (pDRInfo["nEditItemCols"] != System.DBNull.Value)
                {
                    voucherInfo.EditItemCols = Convert.ToInt32(pDRInfo["nEditItemCols"].ToString().Trim());
                }

                if (pDRInfo["nShowOrder"] != System.DBNull.Value)
                {
                    voucherInfo.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim());
                }

                if (pDRInfo["vOrderSql"] != System.DBNull.Value)
                {
                    voucherInfo.OrderSql = pDRInfo["vOrderSql"].ToString().Trim();
                }

                // vTableCodes and vChildEditIDs are kept as single trimmed strings, and no
                // splitting happens here.
                if (pDRInfo["vTableCodes"] != System.DBNull.Value)
                {
                    voucherInfo.TableCodes = pDRInfo["vTableCodes"].ToString().Trim();
                }

                if (pDRInfo["vChildEditIDs"] != System.DBNull.Value)
                {
                    voucherInfo.ChildEditIDs = pDRInfo["vChildEditIDs"].ToString().Trim();
                }

                if (pDRInfo["vTableConnectSql"] != System.DBNull.Value)
                {
                    voucherInfo.TableConnectSql = pDRInfo["vTableConnectSql"].ToString().Trim();
                }

                if (pDRInfo["vVoucherID"] != System.DBNull.Value)
                {
                    voucherInfo.VoucherID = pDRInfo["vVoucherID"].ToString().Trim();
                }
			}
			catch(Exception ex)
			{
				voucherInfo = null;
				
				throw(ex);
			}

            return voucherInfo;
		}
	}
}
