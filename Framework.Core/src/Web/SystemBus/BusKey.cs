namespace Framework.Core.Web.SystemBus
{
    /// <summary>
    /// 总线关键字定义
    /// </summary>
    public class BusKey
    {
        /// <summary>
        /// 缓存配置总线关键字
        /// </summary>
        public const string Cache_Config = "CacheConfig";
        /// <summary>
        /// 权限区域配置总线关键字
        /// </summary>
        public const string PAC_Config = "PACConfig";
        /// <summary>
        /// 页面内容配置总线关键字
        /// </summary>
        public const string PCC_Config = "PCCConfig";
        /// <summary>
        /// 页面用户控件配置
        /// </summary>
        public const string FUC_Config = "FUCConfig";
    }
}
