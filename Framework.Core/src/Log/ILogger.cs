/*
 * Two-level logging contract; FileLogger appends both levels to daily files.
 */
namespace Framework.Core.Log
{
    /// <summary>
    /// 日志接口
    /// </summary>
    public interface ILogger
    {
        void Info(object message);

        void Error(object message);
    }
}
