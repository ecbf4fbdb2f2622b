// Stand-in for Microsoft.Practices.EnterpriseLibrary.ExceptionHandling (Enterprise Library Exception
// Handling Application Block): only the members that Framework.Core and SolreNix.Core call.
// Policies are not read from configuration: every policy writes the exception to the trace and
// asks the caller to rethrow (postHandlingAction NotifyRethrow), as a policy with no handlers does.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    /// <summary>
    /// A handler in an exception policy's chain.
    /// </summary>
    public interface IExceptionHandler
    {
    }

    public static class ExceptionPolicy
    {
        /// <summary>
        /// Returns true when the caller should rethrow the original exception.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null) throw new ArgumentNullException("exceptionToHandle");
            if (string.IsNullOrEmpty(policyName)) throw new ArgumentException("policyName");
            Trace.WriteLine(policyName + ": " + exceptionToHandle);
            return true;
        }
    }
}
