/*
 * Logger categories; DBHelperFactory asks LoggerManager for the Business logger.
 */
namespace Framework.Core.Log
{
    /// <summary>
    /// 日志类别
    /// </summary>
    public enum LogCategory
    {
        Business,
        WorkFlow,
        SystemManage
    }
}
