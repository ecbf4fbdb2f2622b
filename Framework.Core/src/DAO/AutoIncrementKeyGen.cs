using System;

namespace Framework.Core.DAO
{
    /// <summary>
    /// 自动关键字
    /// </summary>
    public class AutoIncrementKeyGen: IKeyGen
    {
       
        /// <summary>
        /// 生成关键字
        /// </summary>
        /// <returns></returns>
        public object GenKey()
        {
            // Every call throws, so this generator never returns a key.
            throw new NotSupportedException();
        }
    }
}
