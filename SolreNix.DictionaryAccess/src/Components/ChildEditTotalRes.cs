/*
 * Builds a select on Config_Res_ChildEditTotal filtered by child edit id and culture, runs it
 * through an IDBHelper created for the "dictionary" connection name, and returns the open reader.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    /// <summary>
    /// Reads translated child edit total descriptions from Config_Res_ChildEditTotal.
    /// </summary>
    public class ChildEditTotalRes : IChildEditTotalRes
    {
        #region IChildEditTotalRes Members
        /// <summary>
        /// Set by the constructor and can be replaced through DBHelper, for example with a helper
        /// bound to another database.
        /// </summary>
        private IDBHelper dbHelper;
        #region IChildEditTotalRes 成员
        public ChildEditTotalRes()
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
        /// Both arguments go through SqlText.Quote untrimmed.
        /// </summary>
        public IDataReader GetChildEditTotalResInfoReader(string childEditID, string culture)
        {
            try
            {
                // The child edit id and culture must both match; the caller must close the reader.
                string sql = "SELECT * FROM "
                           + "Config_Res_ChildEditTotal"
                           + " WHERE "+ "vChildEditID" + " = '" + SqlText.Quote(childEditID) + "'"
                           + " AND vCulture ='"+ SqlText.Quote(culture) +"'";

                return this.DBHelper.ExecuteReader(sql);
            }
            catch (Exception ex)
            {
                // Any failure from building or executing the query goes straight on to the caller.
                throw ex;
            }

        }
        #endregion
        #endregion
    }
}
