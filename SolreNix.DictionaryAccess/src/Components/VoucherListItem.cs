/*
 * Reads list column settings from Config_Data_VoucherListItem for one voucher ID, either for a
 * single item code or for all items. The database helper comes from the factory for "dictionary".
 * Readers are returned open, and VoucherListItemAccess, which resolves IVoucherListItem, reads and
 * closes them.
 */
using System;
using System.Data;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;


namespace SolreNix.DictionaryAccess.Components
{
    internal class VoucherListItem : IVoucherListItem
    {
        private IDBHelper dbHelper;

        public VoucherListItem()
        {
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }

        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }

        /// <summary>
        /// Each ' becomes '', and a null value becomes an empty string before replacement.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value + "").Replace("'", "''");
        }

        public IDataReader GetVoucherListItemInfoReader(string id, string itemCode)
        {
            try
            {
                string sql = "select * "
                + "from Config_Data_VoucherListItem "
                + "where vVoucherID = '" + EscapeSql(id) + "' and vItemCode = '" + EscapeSql(itemCode) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Rows come back ordered by nShowOrder, and VoucherListItemAccess keeps the order it
        /// receives.
        /// </summary>
        public IDataReader GetVoucherListItemInfosReader(string id)
        {
            try
            {
                string sql = "select * "
                + "from Config_Data_VoucherListItem "
                + "where vVoucherID = '" + EscapeSql(id) + "' order by nShowOrder";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
