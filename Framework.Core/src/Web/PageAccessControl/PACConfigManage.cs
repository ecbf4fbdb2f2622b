/*
 * Decides whether a page URL is subject to access control, using a PageConfig table read from an
 * XML file. The DataSet is kept in DataBus under PAC_Config. On a miss, ReadConfigToBus loads the
 * file and stores it with a file CacheDependency before returning it.
 */
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Caching;
using Framework.Core.Web.SystemBus;

namespace Framework.Core.Web.PageAccessControl
{
    /// <summary>
    /// 页面访问控制配置管理：PACConfig.xml.Path 设置的文件中 PageConfig 表的 PageURL 列出受控页面
    /// </summary>
    public class PACConfigManage
    {
        static readonly PACConfigManage instance = new PACConfigManage();

        public static PACConfigManage Instance
        {
            get { return instance; }
        }

        private PACConfigManage()
        {
        }

        public DataSet PACConfig
        {
            get
            {
                DataBus bus = DataBus.Instance;
                if (bus.IsExists(BusKey.PAC_Config))
                    return bus.Get(BusKey.PAC_Config) as DataSet;
                return ReadConfigToBus();
            }
        }

        private DataSet ReadConfigToBus()
        {
            // The setting is concatenated to the application root path unchanged. A missing file
            // yields an empty DataSet, which is stored, so no page needs control.
            string strPath = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["PACConfig.xml.Path"];
            DataSet pacConfig = new DataSet();
            if (System.IO.File.Exists(strPath))
                pacConfig.ReadXml(strPath);
            DataBus.Instance.Set(BusKey.PAC_Config, pacConfig, new CacheDependency(strPath), null);
            return pacConfig;
        }

        /// <summary>
        /// 页面是否需要访问控制
        /// </summary>
        public bool IsNeedControl(string pageUrl)
        {
            DataTable pages = PACConfig.Tables["PageConfig"];
            if (pages == null)
                return false;
            foreach (DataRow row in pages.Rows)
            {
                // The comparison ignores case and must match the whole value; PageBase passes
                // Request.CurrentExecutionFilePath here.
                if (string.Equals(row["PageURL"] as string, pageUrl, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
