/*
 * Reads localized regex error texts from Config_Res_RegexError, filtered by check ID and culture
 * and optionally by item code. The SQL is built by concatenating quote-escaped values. The
 * returned reader stays open for the caller to consume and close.
 */
using System;
using System.Data;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;


namespace SolreNix.DictionaryAccess.Components
{
    internal class RegexErrorRes : IRegexErrorRes
    {
        private IDBHelper dbHelper;

        public RegexErrorRes()
        {
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }

        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }

        /// <summary>
        /// Doubling quotes keeps a value such as it's inside the literal as it''s. Null is turned
        /// into "" first.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value + "").Replace("'", "''");
        }

        /// <summary>
        /// All three filters apply together; the argument order here (check, item, culture) differs
        /// from the column order in the WHERE clause.
        /// </summary>
        public IDataReader GetRegexErrorResInfoReader(string checkID, string itemCode, string culture)
        {
            try
            {
                string sql = "select * "
                + "from Config_Res_RegexError "
                + "where vCheckID = '" + EscapeSql(checkID) + "' and vCulture = '" + EscapeSql(culture) + "' and vItemCode = '" + EscapeSql(itemCode) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Returns every item message for one check and culture with no ORDER BY, so row order is
        /// whatever the database returns.
        /// </summary>
        public IDataReader GetRegexErrorResInfosReader(string checkID, string culture)
        {
            try
            {
                string sql = "select * "
                + "from Config_Res_RegexError "
                + "where vCheckID = '" + EscapeSql(checkID) + "' and vCulture = '" + EscapeSql(culture) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
