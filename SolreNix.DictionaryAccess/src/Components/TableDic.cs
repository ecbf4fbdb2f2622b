/*
 * Looks up a table's dictionary row in Config_Sys_Table by table code and returns an open reader.
 * The helper is created for "dictionary" in the constructor and can be replaced through the
 * DBHelper property.
 */
using System;
using System.Data;

using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;

namespace SolreNix.DictionaryAccess.Components
{
    class TableDic : ITableDic
    {
        #region ITableDic Members
        private IDBHelper dbHelper;
        #region ITableDic 成员
        public TableDic()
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
        /// 获取表数据字典表信息的指针
        /// </summary>
        /// <param name="tableCode">表的编号</param>
        /// <returns>返回表数据字典信息的指针</returns>
        public IDataReader GetTableDicInfoReader(string tableCode)
        {
            try
            {
                // The table code is escaped with SqlText.Quote before being wrapped in quotes. The
                // caller owns the returned reader and must close it after reading.
                string sql = "select * from "
                           + "Config_Sys_Table"
                           + " where "+ "vTableCode" + " = '" + SqlText.Quote(tableCode) + "'";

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
