using System;

namespace Framework.Core.DAO
{
    /// <summary>
    /// GUID关键字
    /// </summary>
    public class GuidKeyGen : IKeyGen
    {
        /// <summary>
        /// 生成关键字
        /// </summary>
        /// <returns>新的GUID字符串</returns>
        public object GenKey()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
