/*
 * Wraps HttpRuntime.Cache as a keyed store reached through one static Instance. Entries get no
 * time-based expiry and leave only by removal, eviction or a change in their dependency.
 */
using System.Web;
using System.Web.Caching;

namespace Framework.Core.Web.SystemBus
{
    /// <summary>
    /// 系统数据总线：以关键字存放配置数据，存放在应用程序缓存中
    /// </summary>
    public class DataBus
    {
        static readonly DataBus instance = new DataBus();

        public static DataBus Instance
        {
            get { return instance; }
        }

        private DataBus()
        {
        }

        public bool IsExists(string key)
        {
            // The check and a later Get are separate reads, so an entry evicted in between makes
            // that Get return null.
            return HttpRuntime.Cache.Get(key) != null;
        }

        public object Get(string key)
        {
            return HttpRuntime.Cache.Get(key);
        }

        /// <summary>
        /// 加入总线，依赖项变化（如配置文件修改）时移除并回调
        /// </summary>
        public void Set(string key, object value, CacheDependency dependency, CacheItemRemovedCallback onRemoved)
        {
            // Insert replaces any entry already under the key.
            HttpRuntime.Cache.Insert(key, value, dependency, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration, CacheItemPriority.Default, onRemoved);
        }
    }
}
