/*
 * Reads localized system strings for a page, key and culture from Config_Res_System. It uses an
 * IDBHelper that the constructor obtains from DBHelperFactory under the name "dictionary". The
 * query is built as text, and EscapeSql doubles each value's single quotes before concatenation.
 */
using System;
using Framework.Core.DAO;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess.Components
{
    /// <summary>
    /// 系统资源字典业务逻辑封闭类
    /// </summary>
    class SystemRes : Services.ISystemRes
    {
        private IDBHelper dbHelper;

        /// <summary>
        /// SystemRes构造函数
        /// </summary>
        public SystemRes()
        {
            // The helper is exposed through a public setter, so it can be replaced after
            // construction.
            this.DBHelper = DBHelperFactory.CreateInstance("dictionary");
        }
        #region 属性
        /// <summary>
        /// 数据库接口服务IDBHelper成员
        /// </summary>
        public IDBHelper DBHelper
        {
            get { return dbHelper; }
            set { dbHelper = value; }
        }
        #endregion

        /// <summary>
        /// 获取系统资源信息
        /// </summary>
        /// <param name="pageUrl"></param>
        /// <param name="stringKey"></param>
        /// <param name="culture"></param>
        /// <returns>返回系统资源信息</returns>
        public IDataReader GetSystemResInfoReader(string pageUrl, string stringKey, string culture)
        {
            try
            {
                // Escaping turns "O'Brien" into "O''Brien". A null value stays null and
                // concatenates as "", so that condition becomes = ''.
                string sReaderProc = "select * from Config_Res_System where vPageUrl = '" + EscapeSql(pageUrl) + "' and vStringKey = '" + EscapeSql(stringKey) + "' and vCulture = '" + EscapeSql(culture) + "'";
                // The reader is returned open, so closing it is the caller's job.
                return this.DBHelper.ExecuteReader(sReaderProc);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
