/*
 * Saves every table of a DataSet through the inherited SaveData, on the business database helper,
 * with a GuidKeyGen as key generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Framework.Core.DAO;
using SolreNix.Common;
namespace CommonModule
{
    public class DataHelper : DataAccessBase
    {
        public DataHelper()
        {
            // Keeps a helper the base class already set and only creates the business one
            // otherwise.
            if (DBHelper == null)
            {
                DBHelper = DBHelperFactory.CreateInstance(DBHelperString.Business);
            }
        }
        public void InsertData(DataSet ds)
        {
            try
            {
                DataSet ds2 = new DataSet();

                List<string> tableNameList = new List<string>();
                List<string> primaryKeyColumnNameList = new List<string>();
                foreach (DataTable dt in ds.Tables)
                {
                    tableNameList.Add(dt.TableName);
                    // Every table needs a primary key, since PrimaryKey[0] throws without one;
                    // composite keys contribute only their first column.
                    primaryKeyColumnNameList.Add(dt.PrimaryKey[0].ColumnName);
                }
                // Both arrays follow ds.Tables order, so names and key columns pair by index.
                SaveData(out ds2, ds, tableNameList.ToArray(), primaryKeyColumnNameList.ToArray(), new Framework.Core.DAO.IKeyGen[] { new GuidKeyGen() });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
