/*
 * Reads resource rows for one table and culture from Config_Res_Table, using a DB helper that the
 * constructor creates for the "dictionary" connection. The reader goes back to the caller, who
 * must close it.
 */
using Framework.Core.DAO;
using System;
using System.Data;

namespace SolreNix.DictionaryAccess.Components
{
    internal class TableResDic : Services.ITableResDic
    {
        private IDBHelper dbHelper;
        public TableResDic()
        {
            DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }
        public IDBHelper DBHelper { get => dbHelper; set => dbHelper = value; }

        public IDataReader GetTableResDicInfoReader(string tableCode, string culture)
        {
            try
            {
                // A null input becomes an empty string, and each single quote is doubled before
                // the text is placed in the SQL, so O'X is sent as 'O''X'.
                string vSql = "select * from Config_Res_Table where vTableCode = '" + (tableCode ?? "").Replace("'", "''") + "' and vCulture = '" + (culture ?? "").Replace("'", "''") + "'";
                return DBHelper.ExecuteReader(vSql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
