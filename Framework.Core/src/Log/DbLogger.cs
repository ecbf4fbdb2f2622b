/*
 * Writes messages through Enterprise Library's Logger in the DBLogger category, with priority 1
 * for Info and 3 for Error.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Framework.Core.Log
{
    public class DbLogger:ILogger
    {
        #region ILogger Members

        public void Info(object message)
        {
            Logger.Write(message, "DBLogger", 1);
        }

        public void Error(object message)
        {
            Logger.Write(message, "DBLogger", 3);
        }

        #endregion
    }
}
