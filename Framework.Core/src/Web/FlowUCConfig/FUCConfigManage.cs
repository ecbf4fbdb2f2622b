/*
 * Loads the flow user-control configuration XML, whose path is the FUCConfig.xml.Path app setting
 * under the application root, into a DataSet cached on the DataBus with a file dependency, and
 * looks up control URLs by template ID and position. A singleton created with the type loads it
 * once; the cache entry carries a removal callback that reads the file again, and the FUCConfig
 * getter also reloads on a miss. GetUCUrl falls back to the DefaultUCConfig table only for
 * OperationArea.
 */
using System.Web;
using System.Web.Caching;
using System.Configuration;
using Framework.Core.Web.SystemBus;

namespace Framework.Core.Web.FlowUCConfig
{
    /// <summary>
    /// 页面流程用户控件配置管理
    /// </summary>
    [System.Serializable()]
    public class FUCConfigManage
    {
        /// <summary>
        /// 页面流程用户控件强类型DataSet
        /// </summary>
        public System.Data.DataSet FUCConfig
        {
            get
            {
                DataBus bus = DataBus.Instance;
                // On a miss the file is read again and put back on the bus before being returned.
                if (bus.IsExists(BusKey.FUC_Config))
                {
                    return bus.Get(BusKey.FUC_Config) as System.Data.DataSet;
                }
                else
                {
                    return this.ReadConfigToBus();
                }
            }
        }
        /// <summary>
        /// Built when the type is first used; the private constructor loads the file into the bus
        /// at that moment.
        /// </summary>
        static readonly FUCConfigManage instance = new FUCConfigManage();
        /// <summary>
        /// 获取页面流程用户控件单实例
        /// </summary>
        public static FUCConfigManage Instance
        {
            get
            {
                return instance;
            }
        }
        private FUCConfigManage()
        {
            //加入缓存
            ReadConfigToBus();

        }
        /// <summary>
        /// 读取配置文件并加入缓存总线
        /// </summary>
        private System.Data.DataSet ReadConfigToBus()
        {
            try
            {
                //数据文件的路径
                string strPath = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["FUCConfig.xml.Path"];
                // If the file is absent the DataSet stays empty but is still cached with a
                // dependency on that path, so every lookup returns string.Empty.
                System.Data.DataSet pccConfig = new System.Data.DataSet();
                //判断文件的存在
                if (System.IO.File.Exists(strPath))
                    //读取数据
                    pccConfig.ReadXml(strPath);
                //加入缓存总线
                DataBus.Instance.Set(BusKey.FUC_Config,
                    pccConfig,
                    new CacheDependency(strPath),
                    new CacheItemRemovedCallback(RemovedCallback));

                return pccConfig;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 记录配置信息调用
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        /// <param name="r"></param>
        private void RemovedCallback(string k, object v, CacheItemRemovedReason r)
        {
            // Reads and caches the file again when the bus drops the entry; the key, value and
            // reason arguments are not used.
            ReadConfigToBus();
        }
        /// <summary>
        /// 获取用户控件的地址
        /// </summary>
        /// <param name="tmpID"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public string GetUCUrl(string tmpID, PositionType pt)
        {
            // The guard needs the first table to have rows before UCConfig is queried by name.
            if (FUCConfig != null && FUCConfig.Tables.Count > 0 && FUCConfig.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable dt = FUCConfig.Tables["UCConfig"];
                // PositionType is matched on the enum's integer value in quotes, for example a
                // value of 2 gives PositionType ='2'.
                System.Data.DataRow[] drs = dt.Select("TmpID = '" + tmpID + "' and PositionType ='" + System.Convert.ToInt32(pt) + "'");
                if (drs.Length > 0)
                {
                    // When several rows match, only the first is used.
                    return drs[0]["UCControlUrl"] as string;
                }
                else if (pt == PositionType.OperationArea && drs.Length == 0)
                {
                    //如果是操作区域并且没有找到默认对应的，则用默认配置的
                    drs = FUCConfig.Tables["DefaultUCConfig"].Select("PositionType ='" + System.Convert.ToInt32(pt) + "'");
                    // Fallback row from DefaultUCConfig; other positions with no match end at
                    // string.Empty.
                    if (drs.Length > 0)
                        return drs[0]["DefaultUCControlUrl"] as string;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取默认的用户控件地址
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public string GetDefaultUCUrl(PositionType pt)
        {
            if (FUCConfig != null && FUCConfig.Tables.Count > 0 && FUCConfig.Tables[0].Rows.Count > 0)
            {
                // Unlike GetUCUrl, this looks only at DefaultUCConfig, with the same check on the
                // first table having rows.
                System.Data.DataRow[] drs = FUCConfig.Tables["DefaultUCConfig"].Select("PositionType ='" + System.Convert.ToInt32(pt) + "'");
                if (drs.Length > 0)
                {
                    return drs[0]["DefaultUCControlUrl"] as string;
                }
            }
            return string.Empty;
        }
    }
}
