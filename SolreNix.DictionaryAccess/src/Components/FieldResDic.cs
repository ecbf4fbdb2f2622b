/*
 * Queries Config_Res_Field in the "dictionary" database for field captions: either one field of a
 * table in one culture, or all of that table's fields in that culture. Both queries return open
 * readers that the caller reads and closes.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    /// <summary>
    /// Reads translated field captions from Config_Res_Field.
    /// </summary>
    class FieldResDic : IFieldResDic
    {
        #region IFieldResDic Members
        private IDBHelper dbHelper;
        #region IFieldResDic 成员
        public FieldResDic()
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

        /// <summary>
        /// The parameters arrive as table, field, culture, but the WHERE clause lists table,
        /// culture, field; the order does not change which rows match.
        /// </summary>
        public IDataReader GetFieldResDicInfoReader(string tableCode, string fieldCode, string culture)
        {
            try
            {
                // Table code, culture and field code together select a single field caption.
                string sql = "select * from "
                           + "Config_Res_Field"
                           + " where " + "vTableCode" + " = '" + SqlText.Quote(tableCode) + "'"
                           + " and " + "vCulture" + " = '" + SqlText.Quote(culture) + "'"
                           + " and " + "vFieldCode" + " = '" + SqlText.Quote(fieldCode) + "'";

                // An empty result is not an error here; the caller just gets a reader with no
                // rows.
                return this.DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the single-field query, fieldCode is left out, so the reader yields one row per
        /// stored caption of the table in this culture.
        /// </summary>
        public IDataReader GetFieldResDicInfosReader(string tableCode, string culture)
        {
            try
            {
                // Returns all of a table's field captions for one culture, in no particular order.
                string sql = "select * from "
                           + "Config_Res_Field"
                           + " where " + "vTableCode" + " = '" + SqlText.Quote(tableCode) + "'"
                           + " and " + "vCulture" + " = '" + SqlText.Quote(culture) + "'";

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
