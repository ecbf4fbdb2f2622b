/*
 * Runs an exception through an Enterprise Library exception policy, using the business policy when
 * none is given, and throws the original exception again when the policy asks for it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Framework.Core
{
    /// <summary>
    /// 异常处理.
    /// </summary>
    public class ExceptionHandler
    {
        public const string BUSINESS_EXCEPTION_POLICY = "BusinessException Policy";
        public const string WORKFLOW_EXCEPTION_POLICY = "WorkFlowException Policy";
        public const string SM_EXCEPTION_POLICY = "SMException Policy";

        public static void HandleException(Exception ex)
        {
            HandleException(ex, BUSINESS_EXCEPTION_POLICY);
        }

        public static void HandleException(Exception ex, string policy)
        {
            bool isRethrow = false;

            try
            {
                if (String.IsNullOrEmpty(policy))
                    policy = BUSINESS_EXCEPTION_POLICY;
                // The policy's return value decides whether ex is thrown again below; an exception
                // raised by the policy itself propagates from the catch.
                isRethrow = ExceptionPolicy.HandleException(ex, policy);
            }
            catch (Exception e)
            {
                throw e;
            }

            if (isRethrow)
            {
                throw ex;
            }
        }
    }
}
