/*
 * Reads the localized header row of a voucher from Config_Res_VoucherTotal by voucher ID and
 * culture. It uses the "dictionary" helper and returns the reader open for the caller to read and
 * close.
 */
using System;
using System.Data;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;


namespace SolreNix.DictionaryAccess.Components
{
    internal class VoucherTotalRes : IVoucherTotalRes
    {
        private IDBHelper dbHelper;

        public VoucherTotalRes()
        {
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }

        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }

        /// <summary>
        /// Doubles single quotes, for example a'b to a''b; null becomes "".
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value + "").Replace("'", "''");
        }

        /// <summary>
        /// More than one matching row is possible only if the table allows it, and the caller
        /// decides how many rows to read.
        /// </summary>
        public IDataReader GetVoucherTotalResInfoReader(string id, string culture)
        {
            try
            {
                string sql = "select * "
                + "from Config_Res_VoucherTotal "
                + "where vVoucherID = '" + EscapeSql(id) + "' and vCulture = '" + EscapeSql(culture) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
