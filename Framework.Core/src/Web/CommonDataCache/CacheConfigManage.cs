/*
 * Answers per-table cache settings from a CacheConfig table loaded from an XML file. The single
 * instance reads the DataSet from DataBus under Cache_Config. On a miss it loads the file and
 * stores the DataSet there with a file CacheDependency. Each lookup then scans the table for the
 * requested name.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Caching;
using Framework.Core.Web.SystemBus;

namespace Framework.Core.Web.CommonDataCache
{
    /// <summary>
    /// 缓存数据配置管理：CacheConfig.xml.Path 设置的文件中 CacheConfig 表（TableName, CacheSize, FilterCondition）
    /// </summary>
    internal class CacheConfigManage
    {
        static readonly CacheConfigManage instance = new CacheConfigManage();

        public static CacheConfigManage Instance
        {
            get { return instance; }
        }

        private CacheConfigManage()
        {
        }

        private DataSet CacheConfig
        {
            get
            {
                DataBus bus = DataBus.Instance;
                if (bus.IsExists(BusKey.Cache_Config))
                    return bus.Get(BusKey.Cache_Config) as DataSet;
                // The setting is appended to the application root path as plain text, with no
                // separator inserted. A missing file still produces an empty DataSet, which is
                // stored, so later lookups find no table.
                string strPath = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["CacheConfig.xml.Path"];
                DataSet config = new DataSet();
                if (System.IO.File.Exists(strPath))
                    config.ReadXml(strPath);
                bus.Set(BusKey.Cache_Config, config, new CacheDependency(strPath), null);
                return config;
            }
        }

        private DataRow GetConfig(string tableName)
        {
            DataTable table = CacheConfig.Tables["CacheConfig"];
            if (table == null)
                return null;
            foreach (DataRow row in table.Rows)
            {
                // Names match ignoring case, and the first matching row wins if a table name is
                // listed twice.
                if (string.Equals(row["TableName"] as string, tableName, StringComparison.OrdinalIgnoreCase))
                    return row;
            }
            return null;
        }

        public bool IsExistCacheConfig(string tableName)
        {
            return GetConfig(tableName) != null;
        }

        public int GetCacheSize(string tableName)
        {
            DataRow row = GetConfig(tableName);
            // A missing row, column or value gives 0. Otherwise Convert.ToInt32 applies, so "500"
            // becomes 500 and non-numeric text throws FormatException.
            return row == null || !row.Table.Columns.Contains("CacheSize") || row["CacheSize"] == DBNull.Value ? 0 : Convert.ToInt32(row["CacheSize"]);
        }

        public string GetFilterCondition(string tableName)
        {
            DataRow row = GetConfig(tableName);
            return row == null || !row.Table.Columns.Contains("FilterCondition") ? null : row["FilterCondition"] as string;
        }
    }
}
