using System;
using System.Web;

namespace Common.Enum
{
    /// <summary>
    /// 书的状态
    /// </summary>
    public class BookFlag
    {
        #region 状态定义
        /// <summary>
        /// 通过
        /// </summary>
        public const int BookFlag_Pass = 0;
        /// <summary>
        /// 删除
        /// </summary>
        public const int BookFlag_Delete = 1;
        /// <summary>
        /// 正在处理
        /// </summary>
        public const int BookFlag_Dealing = -2;
        /// <summary>
        /// 待处理的会员讲座
        /// </summary>
        public const int BookFlag_Refuse = 2;
        #endregion
    }
}
