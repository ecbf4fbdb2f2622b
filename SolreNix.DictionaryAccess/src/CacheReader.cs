namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 缓存读取
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CacheReader<T>
    {
        /// <summary>
        /// 从Cache中获取数据项
        /// </summary>
        /// <param name="data"></param>
        /// <returns>如果Cache中存在数据项，则返回true且data被赋值为该数据项；
        /// 否则，返回false且data赋值为null且元素类型的默认值。</returns>
        public abstract bool GetFromCache(out T data);
        /// <summary>
        /// 从数据源中读取数据项
        /// </summary>
        /// <returns></returns>
        public abstract T ReadFromSource();
        /// <summary>
        /// 将数据源读取的数据项存储存Cache中
        /// </summary>
        /// <param name="data"></param>
        public abstract void SetToCache(T data);

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns></returns>
        public T Read()
        {
            // Cache-aside read: a hit returns at once; a miss reads the source and then stores the
            // result.
            T data;
            if (GetFromCache(out data)) return data;
            data = ReadFromSource();
            // Whatever the source returns, including null or default, is stored. A missing item is
            // therefore remembered as missing.
            SetToCache(data);
            return data;
        }
    }
}
