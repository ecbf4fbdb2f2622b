/*
 * Resolves a voucher's localized total-information description for a culture and keeps results in
 * a static dictionary keyed by the trimmed ID and culture joined by a dot. GetVoucherTotalResInfo
 * hands CacheHelper.Get a lookup, a loader and a store delegate over that dictionary. The loader
 * reads the first matching row through an IVoucherTotalRes resolved from UContainer and maps it
 * with FillVoucherTotalResInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolreNix.Core;
using Framework.Core.Web.Container;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess
{
    public static class VoucherTotalResAccess
    {
        private static Dictionary<string, VoucherTotalResInfo> dicVoucherTotalResInfo;

        /// <summary>
        /// Uses the culture name from Common.GetCurrentCultureName, so one voucher ID can map to a
        /// separate entry per culture.
        /// </summary>
        internal static VoucherTotalResInfo GetVoucherTotalResInfo(string id)
        {
            return GetVoucherTotalResInfo(id, Common.GetCurrentCultureName());
        }

        internal static VoucherTotalResInfo GetVoucherTotalResInfo(string id, string culture)
        {
            // Created lazily on the first call and shared by every caller; no code here ever
            // clears it.
            if (dicVoucherTotalResInfo == null)
            {
                dicVoucherTotalResInfo = new Dictionary<string, VoucherTotalResInfo>();
            }

            return CacheHelper.Get<VoucherTotalResInfo>(
                delegate(out VoucherTotalResInfo data)
                {
                    // Key example: ID "V01 " with culture "zh-CN" becomes "V01.zh-CN". A null ID
                    // or culture throws NullReferenceException at Trim.
                    if (VoucherTotalResAccess.dicVoucherTotalResInfo.ContainsKey(id.Trim() + "." + culture.Trim()))
                    {
                        data = dicVoucherTotalResInfo[id.Trim() + "." + culture.Trim()];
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
                    // Passes id and culture untrimmed. GetVoucherTotalResInfoFromDB trims them
                    // before querying, so the query matches the trimmed cache key.
                    return VoucherTotalResAccess.GetVoucherTotalResInfoFromDB(id, culture);
                },
                delegate(VoucherTotalResInfo data)
                {
                    // Dictionary.Add throws ArgumentException if this key is already present.
                    dicVoucherTotalResInfo.Add(id.Trim() + "." + culture.Trim(), data);
                }
            );
        }

        internal static VoucherTotalResInfo GetVoucherTotalResInfoFromDB(string id, string culture)
        {
            VoucherTotalResInfo value = null;

            try
            {
                IVoucherTotalRes voucherTotalRes = UContainer.Resolve<IVoucherTotalRes>();
                IDataReader dataReader = voucherTotalRes.GetVoucherTotalResInfoReader(id.Trim(), culture.Trim());

                // Only the first row is used; when no row matches, the method returns null.
                if (dataReader.Read())
                {
                    value = FillVoucherTotalResInfo(dataReader);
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

        private static VoucherTotalResInfo FillVoucherTotalResInfo(IDataReader pDRInfo)
        {
            VoucherTotalResInfo value = new VoucherTotalResInfo();

            try
            {
                // A DBNull column leaves the property at the empty string VoucherTotalResInfo
                // starts with. Non-null values are trimmed.
                if (pDRInfo["vCulture"] != System.DBNull.Value)
                {
                    value.Culture = pDRInfo["vCulture"].ToString().Trim();
                }

                if (pDRInfo["vVoucherID"] != System.DBNull.Value)
                {
                    value.VoucherID = pDRInfo["vVoucherID"].ToString().Trim();
                }

                if (pDRInfo["vTotalInfoDesc"] != System.DBNull.Value)
                {
                    value.TotalInfoDesc = pDRInfo["vTotalInfoDesc"].ToString().Trim();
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
