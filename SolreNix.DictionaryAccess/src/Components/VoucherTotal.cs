/*
 * Reads the total rows for one voucher from Config_Data_VoucherTotal through an IDBHelper created
 * for the "dictionary" connection, and hands the open reader to the caller.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    /// <summary>
    /// Reads voucher total rows from Config_Data_VoucherTotal.
    /// </summary>
    class VoucherTotal : IVoucherTotal
    {
        #region IVoucherTotal Members
        private IDBHelper dbHelper;
        #region IVoucherTotal 成员
        public VoucherTotal()
        {
            // The helper is created per instance, so each VoucherTotal holds its own IDBHelper
            // unless DBHelper is reassigned.
            DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }
        public IDBHelper DBHelper
        {
            get
            {
                return dbHelper;
            }
            set
            {
                dbHelper = value;
            }
        }

        public IDataReader GetVoucherTotalInfoReader(string id)
        {
            try
            {
                // The voucher id is quoted but not trimmed, so trailing spaces must match stored
                // values.
                string sql = "select * from "
                           + "Config_Data_VoucherTotal"
                           + " where " + "vVoucherID" + " = '" + SqlText.Quote(id) + "'";

                // Every row for the voucher is returned; choosing among several rows and closing
                // the reader are left to the caller.
                return this.DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion
        #endregion
    }
}
