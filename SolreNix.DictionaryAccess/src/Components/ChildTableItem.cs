/*
 * Reads child-edit item configuration rows from Config_Data_ChildEditItem through a helper that
 * the factory creates for the "dictionary" name. Each method builds a select-all query with quoted
 * filter values. It returns the open reader, and the caller must read and close it.
 */
using System;
using System.Data;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;


namespace SolreNix.DictionaryAccess.Components
{
    internal class ChildTableItem : IChildTableItem
    {
        private IDBHelper dbHelper;

        public ChildTableItem()
        {
            // The helper can be swapped afterwards through the DBHelper setter, and every query
            // uses whatever helper is set at call time.
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }

        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, for example
        /// a'b becomes a''b. Appending "" turns a null argument into an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value + "").Replace("'", "''");
        }

        public IDataReader GetChildTableItemInfoReader(string childEditID, string fieldCode)
        {
            try
            {
                string sql = "select * "
                + "from Config_Data_ChildEditItem "
                + "where vChildEditID = '" + EscapeSql(childEditID) + "' and vFieldCode = '" + EscapeSql(fieldCode) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Returns every item row of one child edit, ordered by nShowOrder. An ID with no rows
        /// yields a reader that reads nothing.
        /// </summary>
        public IDataReader GetChildTableItemInfosReader(string childEditID)
        {
            try
            {
                string sql = "select * "
                + "from Config_Data_ChildEditItem "
                + "where vChildEditID = '" + EscapeSql(childEditID) + "' order by nShowOrder";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
