/*
 * Fetches voucher edit item rows from Config_Data_VoucherEditItem through a database helper
 * created in the constructor. One method filters by voucher ID and item code; the other returns
 * all items of a voucher sorted by nShowOrder. Both return open readers that the caller must
 * close.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    class VoucherEditItem : IVoucherEditItem
    {
        #region IVoucherEditItem Members
        private IDBHelper dbHelper;
        #region IVoucherEditItem 成员
        public VoucherEditItem()
        {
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

        public IDataReader GetVoucherEditItemInfoReader(string id, string itemCode)
        {
            try
            {
                // Both values go through SqlText.Quote and are joined with and, so a row must
                // match the voucher ID and the item code exactly.
                string sql = "select * from "
                           + "Config_Data_VoucherEditItem"
                           + " where " + "vVoucherID" + " = '" + SqlText.Quote(id) + "'"
                           + " and " + "vItemCode" + " = '" + SqlText.Quote(itemCode) + "'";

                return this.DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDataReader GetVoucherEditItemInfosReader(string id)
        {
            try
            {
                // With no direction given, SQL sorts ascending, so rows arrive in rising
                // nShowOrder and callers can read items in display order without sorting them.
                string sql = "select * from "
                           + "Config_Data_VoucherEditItem"
                           + " where " + "vVoucherID" + " = '" + SqlText.Quote(id) + "'"
                           +" order by " + "nShowOrder";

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
