/*
 * Result of an operation: a success flag, an error ID and an error description. A new instance
 * reports success with an empty ID and description, so a caller that hits a failure sets bSuccess
 * to false and fills the two error fields itself.
 */
namespace SolreNix.Core.Message
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public class ResultInfo
    {
        private bool _bSuccess = true;
        private string _errorID = string.Empty;
        private string _errorDesc = string.Empty;

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool bSuccess
        {
            get { return _bSuccess; }
            set { _bSuccess = value; }
        }

        /// <summary>
        /// 错误号
        /// </summary>
        public string ErrorID
        {
            get { return _errorID; }
            set { _errorID = value; }
        }

        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrorDesc
        {
            get { return _errorDesc; }
            set { _errorDesc = value; }
        }
    }
}
