// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Logger (Enterprise Library Logging
// Application Block): only Write(message, category, priority), written to the trace listeners.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        public static void Write(object message, string category, int priority)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] ({2}) {3}", DateTime.Now, category, priority, message));
        }
    }
}
