/*
 * Reads field dictionary rows from Config_Sys_Field by table code, and optionally by field code,
 * using a helper obtained for the "dictionary" name. Each method returns the open reader to its
 * caller, which owns it and must close it after reading.
 */
using System;
using System.Data;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;


namespace SolreNix.DictionaryAccess.Components
{
    internal class FieldDic : IFieldDic
    {
        private IDBHelper dbHelper;

        public FieldDic()
        {
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }

        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }

        /// <summary>
        /// Single quotes are doubled, for example x'y becomes x''y, so they stay inside the quoted
        /// literal. A null input becomes "" through the concatenation.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value + "").Replace("'", "''");
        }

        /// <summary>
        /// Both values must match; a pair with no row gives an empty reader rather than null.
        /// </summary>
        public IDataReader GetFieldDicInfoReader(string tableCode, string fieldCode)
        {
            try
            {
                string sql = "select * "
                + "from Config_Sys_Field "
                + "where vTableCode = '" + EscapeSql(tableCode) + "' and vFieldCode = '" + EscapeSql(fieldCode) + "'";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Lists every field of one table, ordered by nShowOrder.
        /// </summary>
        public IDataReader GetFieldDicInfosReader(string tableCode)
        {
            try
            {
                string sql = "select * "
                + "from Config_Sys_Field "
                + "where vTableCode = '" + EscapeSql(tableCode) + "' order by nShowOrder";
                return DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
