/*
 * Checks the listed arguments before an intercepted call and, on the first null or empty string,
 * ends the call with an exception return.
 */
using System;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace SolreNix.Core.AOP.Handler
{
    /// <summary>
    /// 非空校验操作器：指定的参数为null或空字符串时返回ArgumentNullException，不执行被截获的方法
    /// </summary>
    public class NotNullHandler : ICallHandler
    {
        public string[] ParameterNames { get; set; }

        public int Order { get; set; }

        public NotNullHandler(string[] parameterNames, int order)
        {
            this.ParameterNames = parameterNames;
            this.Order = order;
        }

        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            for (int i = 0; i < input.Inputs.Count; i++)
            {
                string name = input.Inputs.GetParameterInfo(i).Name;
                // Names must match the method's parameter names exactly.
                if (Array.IndexOf(ParameterNames, name) >= 0)
                {
                    object value = input.Inputs[i];
                    // A whitespace-only string passes, since only Length 0 counts as empty.
                    if (value == null || (value is string && ((string)value).Length == 0))
                    {
                        // For example, M(string code) marked [NotNull("code")] and called with ""
                        // returns an ArgumentNullException for code, and the target never runs.
                        return input.CreateExceptionMethodReturn(new ArgumentNullException(name));
                    }
                }
            }
            return getNext.Invoke().Invoke(input, getNext);
        }
    }
}
