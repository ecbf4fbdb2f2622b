/*
 * Checks the intercepted call's target object against an Enterprise Library validator built for
 * the configured Type before the call is allowed to continue. Invoke validates input.Target, not
 * the call's arguments. On failure it throws an InvalidOperationException listing the key and
 * message of each failed result, separated by the static NewLine. On success it fetches the next
 * handler and invokes it with the same input, so the intercepted method runs only after this check
 * passes.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace Framework.Core.AOP.Handler
{
    /// <summary> 数据校验操作器
    /// </summary>
    public class ValidationHandler : ICallHandler
    {
        #region Properties

        /// <summary>
        /// 数据校验的类型
        /// </summary>
        public Type Type
        {
            get;
            set;
        }
        /// <summary>
        /// 校验消息的换行符
        /// </summary>
        public static string NewLine
        {
            // Static, so one value is shared by every handler instance. While unset it is null,
            // and string concatenation treats null as empty, so the entries run together on one
            // line.
            get;
            set;
        }
        /// <summary>
        /// 操作器的执行顺序
        /// </summary>
        public int Order
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// 构造校验操作器
        /// </summary>
        /// <param name="type">校验的类型</param>
        public ValidationHandler(Type type,int order)
        {
            // Type only chooses which validator ValidationFactory builds. Nothing here checks it
            // against the runtime type of input.Target.
            this.Type = type;
            this.Order = order;
        }
        #endregion

        #region ICallHandler 成员
        /// <summary>
        /// 正式执行校验工作
        /// </summary>
        /// <param name="input">切入点的方法调用信息</param>
        /// <param name="getNext">获取下一个处理的管道</param>
        /// <returns>校验通过后交给下一个管道执行的结果</returns>
        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            // 创建一个验证域对象
            var validation = ValidationFactory.CreateValidator(this.Type);
            // 执行验证，验证被截获方法所属的目标对象
            var result = validation.Validate(input.Target);

            // 如果没有通过验证,invalid，表示验证不通过。
            if (!result.IsValid)
            {
                // The exception is thrown rather than returned through
                // CreateExceptionMethodReturn, so it leaves Invoke directly and getNext is never
                // reached.
                StringBuilder errors = new StringBuilder();
                foreach (ValidationResult r in result)
                {
                    errors.Append("关键字 = " + r.Key + ValidationHandler.NewLine);
                    errors.Append("消息 = " + r.Message + ValidationHandler.NewLine + r.Message + ValidationHandler.NewLine);
                }
                // 抛出一个异常.里面包含所有验证不通过的属性及原因.
                throw new InvalidOperationException(errors.ToString());
            }
            // 返回Return对把流程交给下一个管道
            // getNext.Invoke().Invoke返回的是IMethodReturn，真正执行被截获的方法.
            return getNext.Invoke().Invoke(input, getNext);
        }
        #endregion
    }
}
