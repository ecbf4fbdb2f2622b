/*
 * Reads child-edit rows from the Config_Data_ChildEditTotal table by ID through a database helper
 * obtained on construction. It returns a live data reader that the caller must read and close.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    public class ChildEditTotal : IChildEditTotal
    {
        #region IChildEditTotal Members
        private IDBHelper dbHelper;
        #region IChildEditTotal 成员
        public ChildEditTotal()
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

        public IDataReader GetChildEditTotalInfoReader(string childEditID)
        {
            try
            {
                // SqlText.Quote doubles single quotes in the ID, so ab'c becomes 'ab''c'. A null
                // ID concatenates as empty text, giving vChildEditID = ''.
                string sql = "select * from "
                           + "Config_Data_ChildEditTotal"
                           + " where "+ "vChildEditID" + " = '" + SqlText.Quote(childEditID) + "'";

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
