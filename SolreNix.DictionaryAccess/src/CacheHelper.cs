/*
 * Get is a read-through lookup. It asks the cache delegate first and returns its out value only
 * when that delegate reports a hit. On a miss it loads from the source, hands that value to the
 * setter, and then returns it.
 */
using System;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// Cache 操作类
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// 从缓存获取数据
        /// </summary>
        public delegate bool CacheGetter<T>(out T data);
        /// <summary>
        /// 从非缓存获取数据
        /// </summary>
        public delegate T SourceGetter<T>();

        public static T Get<T>(
            CacheGetter<T> cacheGetter,
            SourceGetter<T> sourceGetter,
            Action<T> cacheSetter)
        {
            T result;
            if (cacheGetter(out result))
            {
                return result;
            }

            // After a miss, whatever the source returns is stored, null included. A later call
            // then finds that null as a hit and skips the source.
            result = sourceGetter();
            cacheSetter(result);
            return result;
        }
    }
}
