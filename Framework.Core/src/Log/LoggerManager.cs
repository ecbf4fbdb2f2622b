/*
 * Picks a logger class by log category and returns a new instance on every call, so nothing is
 * shared between callers. Any category without its own case gets a FileLogger.
 */
namespace Framework.Core.Log
{
    public sealed class LoggerManager
    {
        public static Framework.Core.Log.ILogger GetLogger(Framework.Core.Log.LogCategory category)
        {
            switch (category)
            {
                case Framework.Core.Log.LogCategory.Business:
                    return new FileLogger();

                case Framework.Core.Log.LogCategory.WorkFlow:
                    return new WFFileLogger();

                case Framework.Core.Log.LogCategory.SystemManage:
                    return new SMFileLogger();
            }
            return new FileLogger();
        }
    }
}
