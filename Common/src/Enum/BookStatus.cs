using System;
using System.Web;

namespace Common.Enum
{
    /// <summary>
    /// 书的状态
    /// </summary>
    public class BookStatus
    {
        #region 状态定义
        /// <summary>
        /// 首页，最新更新
        /// </summary>
        public const int BookStatus1 = 1;
        /// <summary>
        /// 会员资源的状态
        /// </summary>
        public const int BookStatus5 = 5;
        /// <summary>
        /// 未发布资源的状态
        /// </summary>
        public const int BookStatus9 = 9;
        /// <summary>
        /// 未发布
        /// </summary>
        public const int BookStatus0 = 0;
        /// <summary>
        /// 回收站
        /// </summary>
        public const int BookStatus10 = 10;
        /// <summary>
        /// 转码中
        /// </summary>
        public const int BookStatus2 = 2;
        /// <summary>
        /// 视频
        /// </summary>
        public const int BookStatus_flv = 4;
        #endregion
    }
}
